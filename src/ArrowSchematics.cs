using System;

[Serializable]
public class ArrowSchematics : Schematics
{
	public ElementalEffectType elementalEffectType;
	public ArrowLevelData[] schematicsLevelDatas;

	public override SchematicsLevelData GetLevelData(int index)
	{
		return schematicsLevelDatas[index];
	}
}
