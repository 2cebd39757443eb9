/*
 * Holds the id of a newly created deck; "id" must be present.
 */
using UnityEngine;
using System.Collections;

public class NwDataEquipmentDeckCreate
{
  public long id;

  public NwDataEquipmentDeckCreate( Hashtable result )
  {
    this.id      = long.Parse( result[ "id" ].ToString() );
  }
}
