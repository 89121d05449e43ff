using System;

/// <summary>
/// Arrow values of the current level, copied from its level data. Damage values are multipliers
/// of arrowBaseDamage.
/// </summary>
[Serializable]
public class ArrowProgress : SchematicsProgress
{
	public float damageMultiplayer;
	public float elementalDMG;
	public float elementalDUR;
}
