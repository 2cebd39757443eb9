/*
 * Parses login data: id, name, image id, welcome message and login count, plus two treasure lists
 * expanded by private setters into NwSDataLoginTreasure and NwSDataLoginReceivedTreasure arrays.
 */
using System.Collections;

public class NwSDataLoginData
{
	public NwSDataLoginData(Hashtable data)
	{
		id				= long.Parse(data["id"].ToString());
		name			= data["name"].ToString();
		image_id		= data["imageId"].ToString();
		welcome_message	= data["welcomeMessage"].ToString();
		login_count		= int.Parse(data["loginCount"].ToString());
		// Both treasures and receivedTreasures are required keys; an empty list stores null, e.g.
		// receivedTreasures [] gives received_treasures == null.
		setTreasureData(data["treasures"] as ArrayList);
		// Read between the two lists; the order does not matter, since each step reads a separate
		// key.
		received_treasure_image_id = data["receivedTreasureImageId"].ToString();
		setReceivedTreasureData(data["receivedTreasures"] as ArrayList);
	}
	
	private	void	setTreasureData(ArrayList list)
	{
		int	max = list.Count;
		if (max > 0)
		{
			treasures = new NwSDataLoginTreasure[max];
			for (int ii = 0; ii < max; ii++)
			{
				treasures[ii] = new NwSDataLoginTreasure(list[ii] as Hashtable);
			}
		}
		else
		{
			treasures = null;
		}
	}
	
	private	void	setReceivedTreasureData(ArrayList list)
	{
		int	max = list.Count;
		if (max > 0)
		{
			received_treasures = new NwSDataLoginReceivedTreasure[max];
			for (int ii = 0; ii < max; ii++)
			{
				received_treasures[ii] = new NwSDataLoginReceivedTreasure(list[ii] as Hashtable);
			}
		}
		else
		{
			received_treasures = null;
		}
	}
	
	public	long					id;
	public	string					name;
	public	string					image_id;
	public	string					welcome_message;
	public	int						login_count;
	public	NwSDataLoginTreasure[]	treasures;
	public	string					received_treasure_image_id;
	public	NwSDataLoginReceivedTreasure[]	received_treasures;
}
