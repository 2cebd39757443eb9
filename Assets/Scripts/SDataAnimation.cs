using System.Collections;
using UnityEngine;

public class NwSDataAnimation
{
	/// <summary>
	///	arcの例
	/// <code>
	/// 	hash["centerX"] = center.X;
	/// 	hash["centerY"] = center.Y;
	/// </code>
	/// </summary>
	public NwSDataAnimation(Hashtable data)
	{
		// Both keys are required; a missing key throws on ToString.
		center_x = int.Parse(data["centerX"].ToString());
		center_y = int.Parse(data["centerY"].ToString());
	}
	public int center_x;
	public int center_y;
}
