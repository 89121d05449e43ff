/*
 * Arrow schematics over ArrowLevelData levels, with one elemental effect type.
 */
using System;

[Serializable]
public class ArrowSchematics : Schematics<ArrowLevelData>
{
	public ElementalEffectType elementalEffectType;
}
