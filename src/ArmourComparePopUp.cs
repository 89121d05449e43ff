/*
 * Fills a side-by-side comparison of two armours, showing each one's stats at its current level
 * plus either its unlock or its next-level upgrade requirements. Show stores both schematic and
 * progress pairs in fields, then calls SetValue. SetValue first hands the pairs to the base class
 * and then writes every label. Level data comes from schematicsLevelDatas, with the 1-based levels
 * turned into indexes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArmourComparePopUp:ComparePopUp
{
	public Text armourValue1;
	public Text armourValue2;
	public Text damageReduction1;
	public Text damageReduction2;
	public Text elementalDamageReduction1;
	public Text elementalDamageReduction2;
	public Text durability1;
	public Text durability2;
	public Image elementalAffinityImage1;
	public Image elementalAffinityImage2;
	public Sprite[] elementalAffinitySprites;
	[HideInInspector]
	public ArmourSchematics armourSchematics;
	[HideInInspector]
	public ArmourProgress armourProgress;
	[HideInInspector]
	public ArmourSchematics armourSchematics2;
	[HideInInspector]
	public ArmourProgress armourProgress2;

	/// <summary>
	/// Activates the popup before filling it; the first pair fills the widgets ending in 1 and the
	/// second pair those ending in 2.
	/// </summary>
	public void Show(ArmourSchematics armourSchematics,ArmourProgress armourProgress,ArmourSchematics armourSchematics2,ArmourProgress armourProgress2)
    {
		gameObject.SetActive(true);
		this.armourSchematics = armourSchematics;
		this.armourProgress = armourProgress;
		this.armourSchematics2 = armourSchematics2;
		this.armourProgress2 = armourProgress2;
		SetValue();
	}

	public void SetValue()
	{
		// Runs before the flag checks below, which read the inherited isLocked1, canUpgrade1,
		// isLocked2 and canUpgrade2. Each pair is passed progress first, the reverse of Show's
		// parameter order.
		base.SetValue(armourProgress,armourSchematics,armourProgress2,armourSchematics2);

		// Levels are 1-based, so level 1 reads schematicsLevelDatas[0], while a currentLevel of 0
		// would give index -1 and throw.
		int currentLevel = armourProgress.currentLevel - 1;
		int currentLevel2 = armourProgress2.currentLevel - 1;

		// The armour value is read from the schematic's level data, not from ArmourProgress.
		armourValue1.text =   Utility.ConvertIntToString(armourSchematics.schematicsLevelDatas[currentLevel].armour)+string.Empty;
		armourValue2.text =   Utility.ConvertIntToString(armourSchematics2.schematicsLevelDatas[currentLevel2].armour)+string.Empty;

		// Reductions are stored as fractions: 0.25 becomes 25 before formatting and then gets a
		// percent sign.
		damageReduction1.text = Utility.ConvertFloatToString(armourSchematics.schematicsLevelDatas[currentLevel].damageReduction*100)+"%";
		damageReduction2.text = Utility.ConvertFloatToString(armourSchematics2.schematicsLevelDatas[currentLevel2].damageReduction*100)+"%";

		elementalDamageReduction1.text = Utility.ConvertFloatToString(armourSchematics.schematicsLevelDatas[currentLevel].elementalDamageReduction*100)+"%";
		elementalDamageReduction2.text = Utility.ConvertFloatToString(armourSchematics2.schematicsLevelDatas[currentLevel2].elementalDamageReduction*100)+"%";

		// Fire uses sprite 0 and Frost uses sprite 1, so elementalAffinitySprites needs both
		// entries. Each icon is shown again here and hidden only when its own armour has no element.
		elementalAffinityImage1.gameObject.SetActive(true);
		if(armourSchematics.elementalEffectType == ElementalEffectType.Fire)
		{
			elementalAffinityImage1.sprite = elementalAffinitySprites[0];
		}
		else if(armourSchematics.elementalEffectType == ElementalEffectType.Frost)
		{
			elementalAffinityImage1.sprite = elementalAffinitySprites[1];
		}
		else
		{
			elementalAffinityImage1.gameObject.SetActive(false);
		}

		elementalAffinityImage2.gameObject.SetActive(true);
		if(armourSchematics2.elementalEffectType == ElementalEffectType.Fire)
		{
			elementalAffinityImage2.sprite = elementalAffinitySprites[0];
		}
		else if(armourSchematics2.elementalEffectType == ElementalEffectType.Frost)
		{
			elementalAffinityImage2.sprite = elementalAffinitySprites[1];
		}
		else
		{
			elementalAffinityImage2.gameObject.SetActive(false);
		}

		// Durability above 20 is shown as infinity, so 21 gives ∞ while 20 shows as 20.
		if(armourSchematics.schematicsLevelDatas[currentLevel].durability>20)
		{
			durability1.text =    "∞";
		}
		else
		{
			durability1.text =    Utility.ConvertIntToString(armourSchematics.schematicsLevelDatas[currentLevel].durability)+string.Empty;
			
		}
		if(armourSchematics2.schematicsLevelDatas[currentLevel2].durability>20)
		{
			durability2.text =   "∞";
		}
		else
		{
			durability2.text =   Utility.ConvertIntToString(armourSchematics2.schematicsLevelDatas[currentLevel2].durability)+string.Empty;
		
		}

		// A locked armour shows what its current level needs. An upgradable one shows the
		// requirements and cost at index currentLevel + 1, so that entry must exist. Gold and
		// resource labels are written only in the upgrade branch, and any label not written keeps
		// its earlier text.
		if(isLocked1)
		{
			reqAttributeValue1.text = Utility.ConvertIntToString(armourSchematics.schematicsLevelDatas[currentLevel].attributeValue)+string.Empty;
			reqPlayerLevel1.text   =  Utility.ConvertIntToString(armourSchematics.schematicsLevelDatas[currentLevel].playerLevelReq)+string.Empty;
		}
		else if(canUpgrade1)
        {
			reqAttributeValue1.text = Utility.ConvertIntToString(armourSchematics.schematicsLevelDatas[currentLevel+1].attributeValue)+string.Empty;
			reqPlayerLevel1.text   =  Utility.ConvertIntToString(armourSchematics.schematicsLevelDatas[currentLevel+1].playerLevelReq)+string.Empty;
			goldRequired1.text     =  Utility.ConvertIntToString(armourSchematics.schematicsLevelDatas[currentLevel+1].upgradingCost.gold)+string.Empty;
			resourceValue1.text    =  Utility.ConvertIntToString(armourSchematics.schematicsLevelDatas[currentLevel+1].upgradingCost.resourceValue)+string.Empty;
		}

		// Same choice for the second armour, using currentLevel2.
		if(isLocked2)
		{
			reqAttributeValue2.text = Utility.ConvertIntToString(armourSchematics2.schematicsLevelDatas[currentLevel2].attributeValue)+string.Empty;
			reqPlayerLevel2.text   =  Utility.ConvertIntToString(armourSchematics2.schematicsLevelDatas[currentLevel2].playerLevelReq)+string.Empty;
		}
		else if(canUpgrade2)
		{
			reqAttributeValue2.text = Utility.ConvertIntToString(armourSchematics2.schematicsLevelDatas[currentLevel2+1].attributeValue)+string.Empty;
			reqPlayerLevel2.text   =  Utility.ConvertIntToString(armourSchematics2.schematicsLevelDatas[currentLevel2+1].playerLevelReq)+string.Empty;
			goldRequired2.text     =  Utility.ConvertIntToString(armourSchematics2.schematicsLevelDatas[currentLevel2+1].upgradingCost.gold)+string.Empty;
			resourceValue2.text    =  Utility.ConvertIntToString(armourSchematics2.schematicsLevelDatas[currentLevel2+1].upgradingCost.resourceValue)+string.Empty;
		}
	}
}
