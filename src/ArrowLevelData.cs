using System;

/// <summary>
/// damageValue and elementalDamageMul are multipliers of arrowBaseDamage. elementalDamageDur is in
/// seconds.
/// </summary>
[Serializable]
public class ArrowLevelData : SchematicsLevelData
{
	public float damageValue;
	public float elementalDamageMul;
	public int elementalDamageDur;
}
