/*
 * Fetches configuration and builds NwDataConfiguration from "entry". It also stores the whole
 * JSON-encoded result locally, so loadLocalData can rebuild it without a request; reset deletes
 * that copy.
 */
using UnityEngine;
using System.Collections;

public class NwConfiguration : NwCmdBase
{
  public NwDataConfiguration _data;
  private readonly string FILE_NAME = "NwConfiguration";

  /// <summary>
  /// コマンドの実行
  /// </summary>
  public void execCmd()
  {
    init();

    _data = null;

    exec();
  }

  /// <summary>
  /// データ生成
  /// </summary>
  override protected void makeData()
  {
    _data = new NwDataConfiguration( _result[ "entry" ] as Hashtable );

    // 最新情報を保存
    string resultStr = JSON.JsonEncode( _result );
    LocalSaveManager.save( FILE_NAME, resultStr );
    // The "version" key is required here; reset later puts configureId back to "0.0.0".
    UserData.configureId = _result[ "version" ].ToString();
  }

  /// <summary>
  /// ローカルデータからロードする
  /// </summary>
  public bool loadLocalData()
  {
    string saveData = LocalSaveManager.load( FILE_NAME );
    if( saveData == null ){
      // With no saved copy, the constructor returns early and leaves every count at zero and every
      // array null, and this method returns false.
      _data = new NwDataConfiguration( null );
      return false;
    }

    _result = JSON.JsonDecode( saveData ) as Hashtable;
    _data = new NwDataConfiguration( _result[ "entry" ] as Hashtable );
    
    return true;
  }

  public void reset()
  {
    UserData.configureId = "0.0.0";
    LocalSaveManager.delete( FILE_NAME );
  }

  /// <summary>
  /// データ取得
  /// </summary>
  public NwDataConfiguration getData()
  { return _data; }
}
