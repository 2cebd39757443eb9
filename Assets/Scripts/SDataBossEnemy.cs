/*
 * A boss enemy record parsed entirely by NwSDataRaidEnemy, adding no fields.
 */
using System.Collections;

public class NwSDataBossEnemy : NwSDataRaidEnemy
{
	public NwSDataBossEnemy(Hashtable data) : base(data) { }
}
