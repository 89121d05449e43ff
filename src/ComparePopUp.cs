/*
 * Fills a two-column comparison popup from two schematics and their progress: names, descriptions,
 * levels, render sprites, lock and upgrade state, and the required attribute label of each column.
 * Both columns follow the same three-way rule: a locked item shows its unlock requirement, an
 * upgradable one shows its upgrade requirement, and any other shows the fully upgraded marker. The
 * lock and upgrade results are kept in protected fields, so a derived class can read them after
 * calling the base SetValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComparePopUp : MonoBehaviour {

	public Text weaponName1;

	public Text weaponName2;

	public Text weaponLevel1;

	public Text weaponLevel2;

	/// <summary>
	/// This array is indexed by modelIndex for both columns, so it needs an entry for every model
	/// index either schematics can have.
	/// </summary>
	public Sprite[] weaponRendersList1;

	public Image weaponImage1;

	public Image weaponImage2;

	public GameObject requirementObject1;
	public GameObject requirementObject2;

	public GameObject upgraderRequirementObject1;
	public GameObject upgraderRequirementObject2;	

	public Text requirementText1;
	public Text requirementText2;

	public Text weaponDescription1;
	public Text weaponDescription2;

    [SerializeField]
    protected Text reqAttributeName1;
    [SerializeField]
    protected Text reqAttributeName2;
    [SerializeField]
    protected Text reqAttributeValue1;
    [SerializeField]
    protected Text reqAttributeValue2;
    [SerializeField]
    protected Text reqPlayerLevel1;
    [SerializeField]
    protected Text reqPlayerLevel2;
    [SerializeField]
    protected Text goldRequired1;
    [SerializeField]
    protected Text goldRequired2;

	[SerializeField]
    protected Text resourceValue1;
    [SerializeField]
    protected Text resourceValue2;

    [SerializeField]
    protected GameObject fullyupgraded1;
    [SerializeField]
    protected GameObject fullyupgraded2;
	
	/// <summary>
	/// Set by SetValue for column 1 and column 2. They keep their last values until SetValue runs
	/// again.
	/// </summary>
	protected bool isLocked1;
	protected bool isLocked2;
	protected bool canUpgrade1;
	protected bool canUpgrade2;

	public virtual void SetValue(SchematicsProgress schematicsProgress1, Schematics schematics1, SchematicsProgress schematicsProgress2, Schematics schematics2)
	{
		// Names and descriptions are translated through Localization and given its default font.
		weaponName1.text = Singleton<Localization>.Instance.Translate(schematics1.name);
		weaponName1.font = Singleton<Localization>.Instance.defaultFont;
	
		weaponName2.text = Singleton<Localization>.Instance.Translate(schematics2.name);
		weaponName2.font = Singleton<Localization>.Instance.defaultFont;

		weaponLevel1.text = Utility.ConvertIntToString(schematicsProgress1.currentLevel) + string.Empty;

		weaponLevel2.text = Utility.ConvertIntToString(schematicsProgress2.currentLevel) + string.Empty;

        weaponDescription1.text = Singleton<Localization>.Instance.Translate(schematics1.description) + string.Empty;
        weaponDescription1.font = Singleton<Localization>.Instance.defaultFont;

        weaponDescription2.text = Singleton<Localization>.Instance.Translate(schematics2.description) + string.Empty;
        weaponDescription2.font = Singleton<Localization>.Instance.defaultFont;

		weaponImage1.sprite = weaponRendersList1[schematics1.modelIndex];

		weaponImage2.sprite = weaponRendersList1[schematics2.modelIndex];

        // A locked item never reaches the upgrade branch, because isLocked1 is checked first.
        isLocked1 = !GameData.Instance.inventorySystem.IsEquipmentUnlock(schematics1.equipmentType, schematics1.modelIndex);

        canUpgrade1 = GameData.Instance.inventorySystem.CanUpgradeEquipment(schematics1.equipmentType, schematics1.modelIndex);

		if(isLocked1)
		{
			// The general requirement panel shows while the upgrade-specific part stays hidden,
			// and the label reads as the unlock requirement.
			requirementObject1.SetActive(true);

			upgraderRequirementObject1.SetActive(false);

            requirementText1.text = Singleton<Localization>.Instance.Translate("unlock requirement");
            requirementText1.font = Singleton<Localization>.Instance.defaultFont;

			fullyupgraded1.SetActive (false);
		}
		else if(canUpgrade1)
		{
            requirementText1.text = Singleton<Localization>.Instance.Translate("upgrade requirement");
            requirementText1.font = Singleton<Localization>.Instance.defaultFont;

			upgraderRequirementObject1.SetActive(true);

			requirementObject1.SetActive(true);

			fullyupgraded1.SetActive(false);
		}
		else
		{
			// Neither locked nor upgradable: the requirements are hidden and the fully upgraded
			// marker takes their place.
			requirementObject1.SetActive(false);

			fullyupgraded1.SetActive (true);
		}

		// Column 2 repeats the same rule with its own objects, so one side can read locked while
		// the other reads fully upgraded.
		isLocked2 = !GameData.Instance.inventorySystem.IsEquipmentUnlock(schematics2.equipmentType, schematics2.modelIndex);

		canUpgrade2 = GameData.Instance.inventorySystem.CanUpgradeEquipment(schematics2.equipmentType, schematics2.modelIndex);

		if(isLocked2)
		{
			requirementObject2.SetActive(true);

			upgraderRequirementObject2.SetActive(false);

            requirementText2.text = Singleton<Localization>.Instance.Translate("unlock requirement");
            requirementText2.font = Singleton<Localization>.Instance.defaultFont;

			fullyupgraded2.SetActive(false);
		}
		else if(canUpgrade2)
		{
            requirementText2.text = Singleton<Localization>.Instance.Translate("upgrade requirement");
            requirementText2.font = Singleton<Localization>.Instance.defaultFont;

			upgraderRequirementObject2.SetActive(true);

			requirementObject2.SetActive(true);

			fullyupgraded2.SetActive(false);
		}
		else
		{
			requirementObject2.SetActive(false);

			fullyupgraded2.SetActive(true);
		}

		// The attribute labels are fixed short strings and are not translated. An attribute type
		// outside these three leaves the label's previous text untouched.
		switch (schematics1.attributeType)
		{
		case AttributeType.AGI:
            reqAttributeName1.text = "agi";
			break;
		case AttributeType.STR:
			reqAttributeName1.text = "str";
			break;
		case AttributeType.DEF:
            reqAttributeName1.text = "def";
			break;
		default:
			break;
		}

        switch (schematics2.attributeType)
        {
            case AttributeType.AGI:
                reqAttributeName2.text = "agi";
                break;
            case AttributeType.STR:
                reqAttributeName2.text = "str";
                break;
            case AttributeType.DEF:
                reqAttributeName2.text = "def";
                break;
            default:
                break;
        }
    }

	/// <summary>
	/// Only deactivates the popup. The stored flags and texts keep their values until the next
	/// SetValue.
	/// </summary>
	public void OnBackClick()
	{
		gameObject.SetActive(false);
	}

}
