/*
 * Shows the localized guild expulsion text in the example label when the component starts, on top
 * of the GuildMemberListBase behaviour.
 */
using UnityEngine;

public class ExpulsionManager : GuildMemberListBase
{
	public SpriteText	txt_guild_example;

	void Start ()
	{
		txt_guild_example.Text		= TextManager.getText("guild_text_expulsion");
	}
}
