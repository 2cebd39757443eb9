using UnityEngine;
using System.Collections;

/// <summary>
/// 大陸進行度取得クラス
/// </summary>
public class NwContinentList : NwCmdBase
{
  // 大陸情報
  private NwDataContinentList _data;
  private NwSDataViewerStatusHeader _viewer;

  /// <summary>
  /// コマンドの実行
  /// </summary>
  public void execCmd()
  {
    init();

    _data = null;

    // 通信開始
    exec();
  }

  /// <summary>
  /// 大陸データの生成
  /// </summary>
  override protected void makeData()
  {
    // データの生成
    _data = new NwDataContinentList( _result[ "entry" ] as Hashtable );
    // execCmd clears only _data, so _viewer keeps the previous response's value until this line
    // replaces it.
    _viewer = new NwSDataViewerStatusHeader( _result[ "viewer" ] as Hashtable );
  }

  /// <summary>
  /// 大陸データを取得します
  /// </summary>
  public NwDataContinentList getData()
  {
    return _data;
  }
  public NwSDataViewerStatusHeader getViewer()
  {
    return _viewer;
  }
}
