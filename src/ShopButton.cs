/*
 * Builds one shop entry from a setting key. Its new and equipped flags come from the game's
 * unlocked, new and available lists, and its type, star count and cost lists come from the shared
 * ShopData table.
 */
using System;
using System.Collections.Generic;

public class ShopButton
{
	public bool Available;

	public string Setting;

	public string Type;

	public int Lane;

	public int Position;

	public bool Equipped;

	public bool New;

	public int UnlockStarCount;

	public List<string> CostType;

	public List<int> Cost;

	public ShopButton(string aSetting)
	{
		Available = false;
		Equipped = false;
		New = true;
		Setting = aSetting;
		// An entry stays new unless it is unlocked and absent from the new list.
		if (GameData.unlockedStringList.Contains(Setting) && !GameData.newStringList.Contains(Setting))
		{
			New = false;
		}
		else
		{
			New = true;
		}
		if (GameData.availableUpgrades.Contains(Setting))
		{
			Equipped = true;
		}
		// Keys missing from ShopData return here, leaving Type, CostType and Cost null.
		if (!Data.Shared["ShopData"].d.ContainsKey(aSetting))
		{
			return;
		}
		Type = Data.Shared["ShopData"].d[aSetting].d["Type"].s;
		Lane = 1;
		Position = 0;
		UnlockStarCount = Data.Shared["ShopData"].d[aSetting].d["StarCount"].i;
		List<DicEntry> l = Data.Shared["ShopData"].d[aSetting].d["CostType"].l;
		CostType = new List<string>();
		foreach (DicEntry item in l)
		{
			CostType.Add(item.s);
		}
		// Amount values fill Cost in the same order that CostType was filled.
		l = Data.Shared["ShopData"].d[aSetting].d["Amount"].l;
		Cost = new List<int>();
		foreach (DicEntry item2 in l)
		{
			Cost.Add(item2.i);
		}
	}
}
