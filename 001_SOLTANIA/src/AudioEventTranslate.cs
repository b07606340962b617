/*
 * Maps old audio event names to the names used by the current audio system. Two parallel arrays
 * pair each old name with the new name at the same index. The static constructor loads the pairs
 * into a dictionary once, before first use, and Translate looks names up there. Names with no
 * entry pass through unchanged, so callers can translate every name without checking it first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public static class AudioEventTranslate
{
	/// <summary>
	/// Keys of the mapping. Each must be unique, because Dictionary.Add throws on a duplicate and
	/// the type's static initialization would then fail.
	/// </summary>
	private static String[] OldEventNames = new string[]
	{
		"AMB/Quest/Canyons",
		"AMB/Quest/Coast",
		"AMB/Quest/Creek",
		"AMB/Quest/Forest",
		"AMB/Quest/Grasslands",
		"AMB/Quest/Hills",
		"AMB/Quest/Meadow",
		"AMB/Quest/Ocean",
		"AMB/Quest/Plains",
		"AMB/Quest/Swamp",
		"AMB/Quest/Valley",
		"BGM/arena_crowd",
		"BGM/guild_bossbattle",
		"BGM/home_camelot",
		"BGM/home_druid",
		"BGM/home_halloween",
		"BGM/home_winter",
		"BGM/loading",
		"BGM/quest_ambient2",
		"BGM/vs_battle",
		"BGM/vs_idle",
		"CastleSiege_castleView_BGM_combat",
		"CastleSiege_castleView_BGM_peace",
		"CastleSiege_castleView_catapultMoving",
		"CastleSiege_castleView_gateOpen",
		"CastleSiege_castleView_ladderLaid",
		"CastleSiege_castleView_upgrade_1",
		"CastleSiege_castleView_upgrade_2",
		"CastleSiege_castleView_upgrade_3",
		"CastleSiege_gateAttack_ramHammerHitting",
		"CastleSiege_lordAttack_BGM",
		"CastleSiege_map_BGM",
		"CastleSiege_marching_arriveCastle",
		"CastleSiege_swordAttack_pullingSword",
		"CastleSiege_wallAttack_catapultFiring",
		"FTE/Ambient",
		"SFX/attack_slash1",
		"SFX/battle_button",
		"SFX/boss_attack1",
		"SFX/boss_death1",
		"SFX/buy_gem",
		"SFX/buy_gem2",
		"SFX/card_active",
		"SFX/card_druid",
		"SFX/card_palce",
		"SFX/card_reindeer",
		"SFX/card_remove",
		"SFX/card_sanp",
		"SFX/card_turkey",
		"SFX/combat_buff",
		"SFX/combat_debuff",
		"SFX/combat_defeat1",
		"SFX/combat_defeat2",
		"SFX/combat_heal",
		"SFX/combat_victory",
		"SFX/evolve_ani",
		"SFX/gift_open",
		"SFX/GuildRaid/Advance",
		"SFX/GuildRaid/Ambient",
		"SFX/GuildRaid/Results",
		"SFX/GuildRaid/RollDice",
		"SFX/item_ani",
		"SFX/level_up",
		"SFX/login_receive",
		"SFX/mg_receive",
		"SFX/Minigame/EggBroken",
		"SFX/Minigame/EggCrack",
		"SFX/Minigame/Select",
		"SFX/number_sort",
		"SFX/Quest/Explore/AppearBagOfGold",
		"SFX/Quest/Explore/AppearExp",
		"SFX/Quest/Explore/AppearManaPotion",
		"SFX/Quest/Explore/AppearScroll",
		"SFX/Quest/Explore/AppearStaminaPotion",
		"SFX/Quest/Explore/AppeartSummonCharms",
		"SFX/Quest/Explore/CollectBagOfGold",
		"SFX/Quest/Explore/CollectManaPotion",
		"SFX/Quest/Explore/CollectStaminaPotion",
		"SFX/Quest/Explore/CollectSummonCharms",
		"SFX/quest_advance1",
		"SFX/quest_boss_appear",
		"SFX/quest_card",
		"SFX/quest_claim",
		"SFX/quest_exp",
		"SFX/quest_gold",
		"SFX/scroll_card",
		"SFX/scroll_lock",
		"SFX/scroll_open",
		"SFX/sell_card",
		"SFX/summon_chest",
		"SFX/summon_reveal",
		"SFX/tap_button",
		"SFX/tap_sidebar",
		"SFX/team_death",
		"SFX/UI/SelectCard/Skill",
		"SFX/UI/SelectCard/SkillSlide",
		"SFX/UI/Treasury/Collect",
		"SFX/UI/Treasury/CollectAll"
	};

	/// <summary>
	/// Values of the mapping, matched to OldEventNames by index, so both arrays must keep the same
	/// length and order. For example, index 19 pairs "BGM/vs_battle" with "MUS/Battle/Main". Some
	/// entries, such as the AMB/Quest ones, map to themselves.
	/// </summary>
	private static String[] NewEventNames = new string[]
	{
		"AMB/Quest/Canyons",
		"AMB/Quest/Coast",
		"AMB/Quest/Creek",
		"AMB/Quest/Forest",
		"AMB/Quest/Grasslands",
		"AMB/Quest/Hills",
		"AMB/Quest/Meadow",
		"AMB/Quest/Ocean",
		"AMB/Quest/Plains",
		"AMB/Quest/Swamp",
		"AMB/Quest/Valley",
		"AMB/ArenaCrowd",
		"MUS/Guild/BossBattle",
		"MUS/Home/Camelot",
		"MUS/Home/Druid",
		"MUS/Home/Halloween",
		"MUS/Home/Winter",
		"MUS/Loading",
		"MUS/QuestAmbient",
		"MUS/Battle/Main",
		"MUS/Battle/Idle",
		"MUS/Siege/CastleView/Combat",
		"MUS/Siege/CastleView/Peace",
		"SFX/Siege/CastleView/CatapultMove",
		"SFX/Siege/CastleView/GateOpen",
		"SFX/Siege/CastleView/LadderLaid",
		"SFX/Siege/CastleView/Upgrade/Wall",
		"SFX/Siege/CastleView/Upgrade/Gate",
		"SFX/Siege/CastleView/Upgrade/Troops",
		"SFX/Siege/Attack/Gate",
		"MUS/Siege/LordAttack",
		"MUS/Siege/Map",
		"SFX/Siege/MarchingArriveCastle",
		"SFX/Siege/Attack/Troops",
		"SFX/Siege/Attack/Wall",
		"AMB/FirstTimeExperience",
		"SFX/Attack/Slash",
		"UI/Button/Battle",
		"SFX/Boss/Attack",
		"SFX/Boss/Death",
		"UI/BuyGem1",
		"UI/BuyGem2",
		"SFX/Card/Active",
		"SFX/Card/Druid",
		"UI/Card/Place",
		"SFX/Card/Reindeer",
		"SFX/Card/Remove",
		"SFX/Card/Snap",
		"SFX/Card/Turkey",
		"SFX/Combat/Buff",
		"SFX/Combat/DeBuff",
		"SFX/Combat/Defeat/Announce",
		"SFX/Combat/Defeat/Effect",
		"SFX/Combat/Heal",
		"SFX/Combat/Victory",
		"SFX/EvolveAnim",
		"SFX/GiftOpen",
		"SFX/GuildRaid/Advance",
		"AMB/GuildRaid",
		"SFX/GuildRaid/Results",
		"SFX/GuildRaid/RollDice",
		"SFX/ItemAnim",
		"SFX/LevelUp",
		"SFX/Notify/LoginBonus",
		"SFX/Notify/Message",
		"SFX/Minigame/EggBroken",
		"SFX/Minigame/EggCrack",
		"SFX/Minigame/Select",
		"SFX/NumberSort",
		"SFX/Quest/Appear/Gold",
		"SFX/Quest/Appear/Experience",
		"SFX/Quest/Appear/Mana",
		"SFX/Quest/Appear/Scroll",
		"SFX/Quest/Appear/Stamina",
		"SFX/Quest/Appear/Charms",
		"SFX/Quest/Collect/Gold",
		"SFX/Quest/Collect/Mana",
		"SFX/Quest/Collect/Stamina",
		"SFX/Quest/Collect/Charms",
		"SFX/Quest/Advance",
		"SFX/Quest/BossAppear",
		"SFX/Quest/Card",
		"SFX/Quest/Claim",
		"SFX/Quest/Experience",
		"SFX/Quest/Gold",
		"UI/ScrollCard",
		"UI/ScrollLock",
		"UI/ScrollOpen",
		"UI/SellCard",
		"SFX/Summon/ChestOpen",
		"SFX/Summon/Reveal",
		"UI/Button/Tap",
		"UI/Sidebar/Tap",
		"SFX/TeamDeath",
		"UI/Card/SkillSelect",
		"UI/Card/SkillSlide",
		"UI/Treasury/Collect/One",
		"UI/Treasury/Collect/All"
	};

	/// <summary>
	/// Filled only by the static constructor and read only by Translate.
	/// </summary>
	private static Dictionary<String, String> EventNameDict = new Dictionary<String, String>();

	/// <summary>
	/// Static field initializers run in textual order before this body, so both arrays and the
	/// empty dictionary already exist when the loop starts.
	/// </summary>
	static AudioEventTranslate()
	{
		// The loop runs over the old names' length. If NewEventNames were shorter, the indexing
		// would throw; any extra new names would be ignored.
		for( int i = 0 ; i < OldEventNames.Length ; ++i )
		{
			EventNameDict.Add( OldEventNames[i], NewEventNames[i] );
		}
	}

	/// <summary>
	/// Returns the mapped name, so "SFX/level_up" gives "SFX/LevelUp", while an unknown name comes
	/// back exactly as given. A null argument makes TryGetValue throw ArgumentNullException.
	/// </summary>
	public static String Translate(String oldEventName)
	{
		String newEventName;
		if( EventNameDict.TryGetValue( oldEventName, out newEventName ) )
			return newEventName;
		else
			return oldEventName;
	}
}
