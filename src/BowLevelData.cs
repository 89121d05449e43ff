/*
 * One level's bow values; BowProgress has the same fields except fireRate.
 */
using System;

[Serializable]
public class BowLevelData : SchematicsLevelData
{
	public float fireRate;
	public int quiverSize;
	public float maxValue;
	public float delay;
	public float arrowCost;
	public float rechargeRate;
}
