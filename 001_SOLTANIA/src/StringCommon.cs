/*
 * Maps currency keys and faction or rarity numbers to display text, reading localized strings
 * through DataStr and the current player's clan through PlayerInfoProxy.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class StringCommon
{
	public const string GOLD = "gold";
	public const string GEMS = "gems";
	public const string TICKET = "ticket";
	public const string FP = "friendpoint";

	public const string ITEM_TAG = "item:";

	private static Dictionary<string, int> ho;

	public static string GetShowName(string type)
	{
		// Lowercasing lets "GOLD" match; TICKET and unknown keys fall through to the empty string,
		// and a null type throws.
		switch(type.ToLower())
		{
		case GOLD: return "Gold";
		case GEMS: return "Gems";
		case FP: return "FP";
		default: return string.Empty;
		}
	}

	public static string GetFactionNameByID(int factionID)
	{
		switch(factionID)
		{
		case 1: return DataStr.getString("common.faction1.name");
		case 2: return DataStr.getString("common.faction2.name");
		default: return string.Empty;
		}
	}

	public static string GetFactionName(){
		if(PlayerInfoProxy.GetPlayerInfo() != null){
			int clanIndex = PlayerInfoProxy.GetPlayerInfo().clan;
			return GetFactionNameByID(clanIndex);
		}
		return string.Empty;
	}

	public static string GetRarityName(int star)
	{
		// Star 3 reads the key card.rare.3.
		return DataStr.getString("card.rare." + star);
	}

}
