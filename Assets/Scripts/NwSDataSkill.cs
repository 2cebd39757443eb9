/*
 * Parses a skill with an optional list of the turns on which it activates. isActive answers
 * whether a given turn number is in that list.
 */
using System.Collections;

//スキルデータ情報
public class NwSDataSkill
{
	public long id;
	public string name;
	public int[] turn;
	public string description;

    public NwSDataSkill(Hashtable data)
	{
		this.id = long.Parse( data["id"].ToString() );
		this.name = data["name"].ToString();
		this.description = data["description"].ToString();
		// Without a turn key, turn stays null and isActive returns false for every turn.
		if( data.ContainsKey( "turn" ) ) {
			this.setTurn( data["turn"] as ArrayList );
		}
	}

	/// <summary>
	/// 術式発動ターン配列情報
	/// </summary>
	/// <param name="data">術式発動ターン</param>
	void setTurn( ArrayList data )
	{
		int count = data.Count;
		this.turn = new int[count];
		for( int i = 0; i < count; i++ ) {
			this.turn[i] = int.Parse( data[i].ToString() );
		}
	}

	/// <summary>
	/// アクティブ判定
	/// </summary>
	/// <param name="t_num">発動ターン</param>
	/// <returns>アクティブ判定</returns>
	public bool isActive( int t_num )
	{
		if( this.turn == null ) {
			return false;
		}
		// Linear scan of the list. With turn = [1, 3, 5], isActive(3) returns true and isActive(4)
		// returns false; an empty list also gives false.
		int count = this.turn.Length;
		for( int i = 0; i < count; i++ ) {
			if( this.turn[i] == t_num ) {
				return true;
			}
		}
		return false;
	}

}
