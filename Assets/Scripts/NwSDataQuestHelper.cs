/// <summary>
/// 戦場探索の助っ人データ
/// </summary>
public class NwSDataQuestHelper 
{
	public NwSDataQuestWeapon	weapon;				// 武器データ
	public NwSDataAnimation		user_animation;		// アニメーション
	public NwDataUserData		user;				// ユーザーデータデータ
	/// <summary>
	/// All three keys are required, and each sub-table goes to its own constructor. Once
	/// construction succeeds, weapon, user_animation and user each hold a new object and are never
	/// null.
	/// </summary>
	public NwSDataQuestHelper(System.Collections.Hashtable data)
	{
		weapon		= new NwSDataQuestWeapon(data["weapon"] as System.Collections.Hashtable);
		user_animation	= new NwSDataAnimation(data["userAnimation"] as System.Collections.Hashtable);
		user		= new NwDataUserData(data["user"] as System.Collections.Hashtable);
	}
}
