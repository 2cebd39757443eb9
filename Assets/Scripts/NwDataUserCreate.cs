/*
 * Holds the ID, username and password returned when a new user is registered; all three keys must
 * be present.
 */
using UnityEngine;
using System.Collections;

public class NwDataUserCreate
{
	public long id;
	public string username;
	public string password;
	
	public NwDataUserCreate(Hashtable result)
	{
		this.id = long.Parse(result["id"].ToString());
		this.username = result["username"].ToString();
		this.password = result["password"].ToString();
	}
}
