/*
 * Adds nothing to GuildMemberListBase and behaves as the base list.
 */
using UnityEngine;

public class GuildMemberListManager : GuildMemberListBase
{}
