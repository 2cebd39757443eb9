/*
 * Fetches a user's favorites. execCmd sends the user id in the URL, and makeData reads the viewer
 * state and turns each "entry" element into an NwDataFavoritesList row. Each row holds one
 * favorite player's id, name, avatar, level, best damage, title and optional guild.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// お気に入りデータクラス
/// </summary>
public class NwDataFavoritesList
{
  public long     id;             // ユーザ情報
  public string   nickname;       // プレイヤーの名前
  public long     job_avatar_id;  // 冒険者のアイコンのID
  public int      image_version;
  public int      level;          // レベル
  public long     max_damage;     // 最大ダメージ
  public string   award;          // 称号
  public NwDataGuildData guild;

  // ==============================================================
  //  データ生成
  // ==============================================================
  public NwDataFavoritesList( Hashtable result )
  {
    this.id               = long.Parse( result[ "id"            ].ToString() );
    this.nickname         =             result[ "nickname"      ].ToString();
    this.job_avatar_id    = long.Parse( result[ "jobAvatarId"   ].ToString() ); 
    // Without "jobAvatarImageVersion", the row falls back to
    // AssetBundleManager.DEFAULT_IMAGE_VERSION. The other keys, apart from "guild", are required.
    this.image_version    = result.ContainsKey( "jobAvatarImageVersion" ) ? int.Parse( result[ "jobAvatarImageVersion" ].ToString() ) : AssetBundleManager.DEFAULT_IMAGE_VERSION;
    this.level            = int.Parse(  result[ "level"         ].ToString() );
    this.max_damage       = long.Parse( result[ "maxDamage"     ].ToString() );
    this.award            =             result[ "award"         ].ToString();

    // guild stays null unless the key is present.
    this.guild            = null;
    if( result.ContainsKey( "guild" )) {
      this.guild          = new NwDataGuildData( result[ "guild" ] as Hashtable );
    }
  }
}

/// <summary>
/// お気に入り一覧取得クラス
/// </summary>
public class NwFavoritesList : NwCmdBase
{
  private NwSDataViewer           _viewer;
  private NwDataFavoritesList[]   _data;

  // ==============================================================
  //  コマンドの実行
  // ==============================================================
  public void execCmd( long userId )
  {
    init();
    setUrlParam( userId.ToString() );
    // Cleared before sending, so getData returns null until makeData runs for this call.
    _data = null;
    exec();
  }

  // ==============================================================
  //  データの整形を行う
  // ==============================================================
  override protected void makeData()
  {
    _viewer = new NwSDataViewer( _result[ "viewer" ] as Hashtable );

    // Here "entry" is a list, not a hashtable, and it must be present.
    ArrayList ret = _result[ "entry" ] as ArrayList;
    int num = ret.Count;

    // An empty list is stored as null, so getData returns null both before any result and when
    // there are no favorites.
    if( num > 0 ){
      _data = new NwDataFavoritesList[num];
      for( int i = 0; i < num; ++i ){
        _data[ i ] = new NwDataFavoritesList( ret[ i ] as Hashtable );
      }
    } else {
      _data = null;
    }
  }

  // ==============================================================
  //  プロパティ
  // ==============================================================
  public NwDataFavoritesList[] getData()   { return _data; }

  public NwSDataViewer getViewer()   { return _viewer; }
}
