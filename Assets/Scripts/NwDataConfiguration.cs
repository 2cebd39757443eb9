/*
 * Game-wide limits and reference tables parsed from the configuration entry: inventory caps, deck
 * and refresh settings, web view strings, rank, speed-rank and rarity tables, and greetings. The
 * constructor fills the scalars first, then the nested WebView, then each table through its own
 * helper. A null hashtable leaves every field at its default.
 */
using UnityEngine;
using System.Collections;

public class NwDataConfiguration
{
  // 最大所持素材数
  public int max_materials_count;
  // 最大所持補給品数
  public int max_supplies_count;
  // 最大所持武器数
  public int max_weapons_count;
  // 装備セットの最大保存数
  public int max_equipment_set_count;
  // 高評価 種類
  public int min_shining_rarity;
  // フレンド再取得秒数
  public int reload_seconds;

  // ウェブビュー
  public WebView webview;

  // ランク参考値
  public Rank[] rank;

  // スピード 参考値
  public SpeedRank[] speed_rank;

  // 高評価 装備の参考値
  public Rarity[] weapon_rarities;

  // あいさつ
  public string[] greets;

  /// <summary>
  /// All ten keys must be present, or the matching ToString call throws.
  /// </summary>
  public class WebView
  {
    public string banner;
    public string loginbonus;
    public string invite;
    public string ranking;
    public string notice;
    public string recent;
    public string gacha;
    public string help;
    public string album;
    public string guildHelp;

    public WebView( Hashtable data )
    {
      this.banner       = data[ "banner"        ].ToString();
      this.loginbonus   = data[ "loginbonus"    ].ToString();
      this.invite       = data[ "invite"        ].ToString();
      this.ranking      = data[ "ranking"       ].ToString();
      this.notice       = data[ "notice"        ].ToString();
      this.recent       = data[ "recent"        ].ToString();
      this.gacha        = data[ "gacha"         ].ToString();
      this.help         = data[ "help"          ].ToString();
      this.album        = data[ "album"         ].ToString();
      this.guildHelp    = data[ "guildHelp"     ].ToString();
    }
  }

  /// <summary>
  /// Rank and SpeedRank share the same shape and parsing and differ only in which list feeds them.
  /// </summary>
  public class Rank
  {
    public string name;
    public int grade_point;

    public Rank( Hashtable data )
    {
      this.name         = data[ "name"        ].ToString();
      this.grade_point  = int.Parse( data[ "gradePoint"     ].ToString() );
    }
  }

  public class SpeedRank
  {
    public string name;
    public int grade_point;

    public SpeedRank( Hashtable data )
    {
      this.name         = data[ "name"        ].ToString();
      this.grade_point  = int.Parse( data[ "gradePoint"     ].ToString() );
    }
  }

  public class Rarity
  {
    public int    rarity;
    public string name;
    public string color;

    public Rarity( Hashtable data )
    {
      // rarity must be integer text, or int.Parse throws FormatException.
      this.rarity   = int.Parse(    data[ "rarity" ].ToString() );
      this.name     =               data[ "name"   ].ToString();
      this.color    =               data[ "color"  ].ToString();
    }
  }

  public NwDataConfiguration( Hashtable result )
  {
    // loadLocalData passes null when nothing is saved; the object then has zero counts and null
    // arrays.
    if( result == null ){ return; }

    // The three inventory caps default to 100 when their key is absent. The three values after
    // them have no default and must be present as integer text.
    this.max_materials_count     = result.ContainsKey( "maxMaterialsCount"     ) ? int.Parse( result[ "maxMaterialsCount"    ].ToString() ) : 100;
    this.max_supplies_count      = result.ContainsKey( "maxSuppliesCount"      ) ? int.Parse( result[ "maxSuppliesCount"     ].ToString() ) : 100;
    this.max_weapons_count       = result.ContainsKey( "maxWeaponsCount"       ) ? int.Parse( result[ "maxWeaponsCount"      ].ToString() ) : 100;

    this.max_equipment_set_count = int.Parse( result[ "maxEquipmentSetCount" ].ToString() );
    this.min_shining_rarity      = int.Parse( result[ "minShiningRarity"     ].ToString() );
    this.reload_seconds          = int.Parse( result[ "reloadSeconds"        ].ToString() );

    // webview is required: a missing key passes null, and the WebView constructor then throws.
    this.webview = new WebView( result[ "webview" ] as Hashtable );

    _setRankData      ( result[ "rank"            ] as ArrayList );
    // Speed ranks are read from the "deckSpeedRank" key.
    _setSpeedRankData ( result[ "deckSpeedRank"   ] as ArrayList );
    _setRarityData    ( result[ "weaponRarities"  ] as ArrayList );
    _setGreetData     ( result[ "greets"          ] as ArrayList );
  }

  /// <summary>
  /// Keeps the server's order. An empty list gives a zero-length array rather than null, unlike
  /// several other data classes here.
  /// </summary>
  private void _setRankData( ArrayList data )
  {
    int num = data.Count;
    this.rank = new Rank[ num ];
    for( int i = 0; i < num; ++i ){
      this.rank[ i ] = new Rank( data[ i ] as Hashtable );
    }
  }

  private void _setSpeedRankData( ArrayList data )
  {
    int num = data.Count;
    this.speed_rank = new SpeedRank[ num ];
    for( int i = 0; i < num; ++i ){
      this.speed_rank[ i ] = new SpeedRank( data[ i ] as Hashtable );
    }
  }

  private void _setRarityData( ArrayList data )
  {
    int num = data.Count;
    this.weapon_rarities = new Rarity[ num ];
    for( int i = 0; i < num; ++i ){
      this.weapon_rarities[ i ] = new Rarity( data[ i ] as Hashtable );
    }
  }

  private void _setGreetData( ArrayList data )
  {
    int num = data.Count;
    this.greets = new string[ num ];
    for( int i = 0; i < num; ++i ){
      // Each entry is stored as its string form, whatever its decoded type.
      this.greets[ i ] = data[ i ].ToString();
    }
  }
}
