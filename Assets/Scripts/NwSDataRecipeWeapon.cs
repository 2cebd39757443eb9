/*
 * Parses one weapon that a recipe produces. Every stat key is required and parsed as an integer;
 * element is the only optional key.
 */
using System.Collections;

//武器データ
public class NwSDataRecipeWeapon
{
    public long weapon_id;
    public string name;
    public string description;
    public NwWeaponConfig.WeaponKind kind;
    public int rarity;
    public int image_version;
    public int level;
    public NwWeaponConfig.ElementKind element;
    public int attack_point;
    public int defense_point;
    public int equipment_cost;
    public int slot_count;
    public int enhancement_items_count;
    public int weight;
    public string weight_rank;

    public NwSDataRecipeWeapon( Hashtable data )
    {
        this.weapon_id = long.Parse( data["weaponId"].ToString() );
        this.name = data["name"].ToString();
        this.description = data["description"].ToString();
        this.kind = NwWeaponConfig.getWeaponKind( data["kind"].ToString() );
        this.rarity = int.Parse( data["rarity"].ToString() );
        // Fixed at 1 rather than read from the data, even when an imageVersion key is present.
        this.image_version = 1;
        this.level = int.Parse( data["level"].ToString() );
        // A missing element is not defaulted here. Instead NwConfig.PARAM_NONE_STR is passed to
        // getElementKind, which decides the resulting kind.
        this.element = NwWeaponConfig.getElementKind( (data.ContainsKey("element")) ? data["element"].ToString() : NwConfig.PARAM_NONE_STR );
        this.attack_point = int.Parse( data["attackPoint"].ToString() );
        this.defense_point = int.Parse( data["defensePoint"].ToString() );
        this.equipment_cost = int.Parse( data["equipmentCost"].ToString() );
        this.slot_count = int.Parse( data["slotCount"].ToString() );
        this.enhancement_items_count = int.Parse( data["enhancementItemsCount"].ToString() );
        this.weight = int.Parse( data["weight"].ToString() );
        // Kept as the raw string and not converted to an enum.
        this.weight_rank = data["weightRank"].ToString();
    }
}
