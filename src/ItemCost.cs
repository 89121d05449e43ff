using System;

/// <summary>
/// A price in gold plus an amount of one crafting resource.
/// </summary>
[Serializable]
public class ItemCost
{
	public int gold;
	public GameResource resourceType;
	public int resourceValue;
}
