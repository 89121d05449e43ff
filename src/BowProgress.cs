using System;

/// <summary>
/// Bow values of the current level, copied from its level data. maxValue, delay, arrowCost and
/// rechargeRate set up the hero's arrow pool.
/// </summary>
[Serializable]
public class BowProgress : SchematicsProgress
{
	public int quiverSize;
	public float maxValue;
	public float delay;
	public float arrowCost;
	public float rechargeRate;
}
