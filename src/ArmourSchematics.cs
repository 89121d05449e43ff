/*
 * Armour schematics over ArmourLevelData levels, with one elemental effect type.
 */
using System;

[Serializable]
public class ArmourSchematics : Schematics<ArmourLevelData>
{
	public ElementalEffectType elementalEffectType;
}
