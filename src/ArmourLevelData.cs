using System;

/// <summary>
/// Reductions are fractions, so 0.25 takes a quarter off the damage.
/// </summary>
[Serializable]
public class ArmourLevelData : SchematicsLevelData
{
	public int armour;
	public float damageReduction;
	public float elementalDamageReduction;
}
