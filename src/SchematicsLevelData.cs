using System;

/// <summary>
/// One level of an item: what the player needs to reach it, what the upgrade to it costs, what a
/// repair at it costs, and how many missions it lasts.
/// </summary>
[Serializable]
public class SchematicsLevelData
{
	public int attributeValue;
	public int playerLevelReq;
	public ItemCost upgradingCost;
	public ItemCost repairCost;
	public int durability;
}
