using System;

/// <summary>
/// Armour values of the current level, copied from its level data.
/// </summary>
[Serializable]
public class ArmourProgress : SchematicsProgress
{
	public int armour;
	public float normalDmgReduction;
	public float eleDmgReduction;
}
