/*
 * Parses one alchemy recipe pattern: its id, name, required level, experience and gold, plus its
 * material list, which setMaterialData builds.
 */
using System.Collections;

//錬金パターンデータ情報
public class NwSDataRecipePattern
{
	public long id;	// 錬金パターンID
	public string name;	// 名称	精錬石 赤 H
	public int composition_level;	// 必要錬金レベル
	public int composition_exp;	// 必要錬成経験値
	public int gold;	// 必要ゴールド
	public NwSDataRecipeMaterial[] materials;	// 素材リスト

	public NwSDataRecipePattern( Hashtable data )
	{
		this.id = long.Parse( data["id"].ToString() );
		this.name = data["name"].ToString();
		this.composition_level = int.Parse( data["compositionLevel"].ToString() );
		this.composition_exp = int.Parse( data["compositionExp"].ToString() );
		this.gold = int.Parse( data["gold"].ToString() );
		this.setMaterialData( data["materials"] as ArrayList );
	}

	/// <summary>
	/// 素材データ情報
	/// </summary>
	/// <param name="data">素材データ</param>
	public void setMaterialData( ArrayList data )
	{
		int count = data.Count;
		// An empty list sets materials to null, not a zero-length array, so check for null before
		// iterating. Two entries give a two-element array in server order. Each call replaces the
		// previous array.
		if( 0 < count ) {
			this.materials = new NwSDataRecipeMaterial[count];
			for( int i = 0; i < count; i++ ) {
				this.materials[i] = new NwSDataRecipeMaterial( data[i] as Hashtable );
			}
		} else {
			this.materials = null;
		}
	}

}//錬金パターンデータ情報
