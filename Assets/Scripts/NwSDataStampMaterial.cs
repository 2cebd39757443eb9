/*
 * Parses one stamp material entry. Every key, imageVersion included, is required, so a missing one
 * throws instead of falling back to a default.
 */
using System.Collections;

//スタンプデータ情報
public class NwSDataStampMaterial
{
	public long id;
	public string name;
	public NwMaterialConfig.CategoryKind category;
	public int own_count;
	public int image_version;

	public NwSDataStampMaterial( Hashtable data )
	{
		this.id = long.Parse( data["id"].ToString() );
		this.name = data["name"].ToString();
		this.category = NwMaterialConfig.getCategoryKind( data["category"].ToString() );
		this.own_count = int.Parse( data["ownCount"].ToString() );
		this.image_version = int.Parse( data["imageVersion"].ToString() );
	}

}
