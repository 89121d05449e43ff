using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The armoury's items and the player's progress on them. The data lists come from the game data
/// and the progress lists are index-aligned with them: armourProgress[i] is the progress of
/// armourData[i], and i is also the item's modelIndex and modalIndex.
/// </summary>
[Serializable]
public class InventorySystem
{
	public const string inventoryProData = "InventoryProData";

	public List<ArmourSchematics> armourData;
	public List<BowSchematics> bowsData;
	public List<ArrowSchematics> arrowsData;

	[HideInInspector] public List<ArmourProgress> armourProgress;
	[HideInInspector] public List<BowProgress> bowProgress;
	[HideInInspector] public List<ArrowProgress> arrowsProgress;

	// The equipped items. They stay null until ReadData runs.
	[HideInInspector] public ArmourProgress currentArmourProgress;
	[HideInInspector] public BowProgress currentBowProgress;
	[HideInInspector] public ArrowProgress currentArrowProgress;
	[HideInInspector] public SwordProgress currentSwordProgress;

	/// <summary>
	/// Builds the progress of a new player: every item at level 1 with that level's values, and the
	/// first item of each kind active. ReadData replaces it with the saved progress if there is any.
	/// </summary>
	public void Init()
	{
		armourProgress = new List<ArmourProgress>();
		for (int i = 0; i < armourData.Count; i++)
		{
			armourProgress.Add(new ArmourProgress { modalIndex = i, isCurrentActive = i == 0 });
			SetArmourValues(i);
		}

		bowProgress = new List<BowProgress>();
		for (int i = 0; i < bowsData.Count; i++)
		{
			bowProgress.Add(new BowProgress { modalIndex = i, isCurrentActive = i == 0 });
			SetBowValues(i);
		}

		arrowsProgress = new List<ArrowProgress>();
		for (int i = 0; i < arrowsData.Count; i++)
		{
			arrowsProgress.Add(new ArrowProgress { modalIndex = i, isCurrentActive = i == 0 });
			SetArrowValues(i);
		}

		currentSwordProgress = new SwordProgress { isCurrentActive = true };
	}

	/// <summary>
	/// Reads the saved progress, then points the current items at the active entries.
	/// </summary>
	public void ReadData()
	{
		string proData = SyncClient.Instance.GetData(inventoryProData);
		if (!string.IsNullOrEmpty(proData))
		{
			InventoryProgress inventoryProgress = JsonUtility.FromJson<InventoryProgress>(proData);
			armourProgress = inventoryProgress.armourProgress;
			bowProgress = inventoryProgress.bowProgress;
			arrowsProgress = inventoryProgress.arrowsProgress;
			currentSwordProgress = inventoryProgress.swordProgress;
		}

		currentArmourProgress = armourProgress.Find(progress => progress.isCurrentActive);
		currentBowProgress = bowProgress.Find(progress => progress.isCurrentActive);
		currentArrowProgress = arrowsProgress.Find(progress => progress.isCurrentActive);
	}

	public void SaveData()
	{
		InventoryProgress inventoryProgress = new InventoryProgress();
		inventoryProgress.armourProgress = armourProgress;
		inventoryProgress.bowProgress = bowProgress;
		inventoryProgress.arrowsProgress = arrowsProgress;
		inventoryProgress.swordProgress = currentSwordProgress;
		SyncClient.Instance.PutData(inventoryProData, JsonUtility.ToJson(inventoryProgress));
	}

	/// <summary>
	/// An item is unlocked once the player meets the requirement of its first level: the attribute
	/// points and the player level. A locked item is still at level 1, so this is the requirement
	/// its row shows.
	/// </summary>
	public bool IsEquipmentUnlock(EquipmentType equipmentType, int index)
	{
		Schematics schematics = GetSchematics(equipmentType, index);
		SchematicsLevelData levelData = schematics.GetLevelData(0);
		return levelData.attributeValue <= GameData.Instance.GetAttributePoint(schematics.attributeType) && levelData.playerLevelReq <= GameData.Instance.GetPlayerLvl();
	}

	/// <summary>
	/// True while the item is below its maxLevel. Whether the player meets the next level's
	/// requirement is checked by the row's upgrade button.
	/// </summary>
	public bool CanUpgradeEquipment(EquipmentType equipmentType, int index)
	{
		return GetProgress(equipmentType, index).currentLevel < GetSchematics(equipmentType, index).maxLevel;
	}

	/// <summary>
	/// True once the item has lasted fewer missions than its level's durability.
	/// </summary>
	public bool CanRepairEquipment(EquipmentType equipmentType, int index)
	{
		SchematicsProgress progress = GetProgress(equipmentType, index);
		return progress.noOfMissionDurable < GetSchematics(equipmentType, index).GetLevelData(progress.currentLevel - 1).durability;
	}

	/// <summary>
	/// Takes the repair cost and gives the item back its level's full durability. When the player
	/// can't pay, nothing changes and false is returned.
	/// </summary>
	public bool RepairEquipment(ItemCost repairCost, EquipmentType equipmentType, int index)
	{
		if (!ConsumeCost(repairCost))
		{
			return false;
		}
		SchematicsProgress progress = GetProgress(equipmentType, index);
		progress.noOfMissionDurable = GetSchematics(equipmentType, index).GetLevelData(progress.currentLevel - 1).durability;
		return true;
	}

	/// <summary>
	/// Takes the gold and the resource of a cost only when the player has both. Otherwise nothing
	/// is taken and false is returned.
	/// </summary>
	public bool ConsumeCost(ItemCost cost)
	{
		if (GameData.Instance.GetResource(GameResource.Gold) < cost.gold || GameData.Instance.GetResource(cost.resourceType) < cost.resourceValue)
		{
			return false;
		}
		GameData.Instance.ConsumeResource(GameResource.Gold, cost.gold);
		GameData.Instance.ConsumeResource(cost.resourceType, cost.resourceValue);
		return true;
	}

	/// <summary>
	/// Makes the item the only active one of its kind and the current one.
	/// </summary>
	public void Equip(EquipmentType equipmentType, int index)
	{
		switch (equipmentType)
		{
			case EquipmentType.Armour:
				armourProgress.ForEach(progress => progress.isCurrentActive = false);
				currentArmourProgress = armourProgress[index];
				currentArmourProgress.isCurrentActive = true;
				break;
			case EquipmentType.Bow:
				bowProgress.ForEach(progress => progress.isCurrentActive = false);
				currentBowProgress = bowProgress[index];
				currentBowProgress.isCurrentActive = true;
				break;
			case EquipmentType.Arrow:
				arrowsProgress.ForEach(progress => progress.isCurrentActive = false);
				currentArrowProgress = arrowsProgress[index];
				currentArrowProgress.isCurrentActive = true;
				break;
		}
	}

	public void UpgradeArmour(int index)
	{
		armourProgress[index].currentLevel++;
		SetArmourValues(index);
	}

	public void UpgradeBow(int index)
	{
		bowProgress[index].currentLevel++;
		SetBowValues(index);
	}

	public void UpgradeArrow(int index)
	{
		arrowsProgress[index].currentLevel++;
		SetArrowValues(index);
	}

	// The panels read these progress values, so each upgrade copies them from the new level, and a
	// new level comes with its full durability.
	void SetArmourValues(int index)
	{
		ArmourLevelData levelData = armourData[index].schematicsLevelDatas[armourProgress[index].currentLevel - 1];
		armourProgress[index].armour = levelData.armour;
		armourProgress[index].normalDmgReduction = levelData.damageReduction;
		armourProgress[index].eleDmgReduction = levelData.elementalDamageReduction;
		armourProgress[index].noOfMissionDurable = levelData.durability;
	}

	void SetBowValues(int index)
	{
		BowLevelData levelData = bowsData[index].schematicsLevelDatas[bowProgress[index].currentLevel - 1];
		bowProgress[index].quiverSize = levelData.quiverSize;
		bowProgress[index].maxValue = levelData.maxValue;
		bowProgress[index].delay = levelData.delay;
		bowProgress[index].arrowCost = levelData.arrowCost;
		bowProgress[index].rechargeRate = levelData.rechargeRate;
		bowProgress[index].noOfMissionDurable = levelData.durability;
	}

	void SetArrowValues(int index)
	{
		ArrowLevelData levelData = arrowsData[index].schematicsLevelDatas[arrowsProgress[index].currentLevel - 1];
		arrowsProgress[index].damageMultiplayer = levelData.damageValue;
		arrowsProgress[index].elementalDMG = levelData.elementalDamageMul;
		arrowsProgress[index].elementalDUR = levelData.elementalDamageDur;
	}

	Schematics GetSchematics(EquipmentType equipmentType, int index)
	{
		switch (equipmentType)
		{
			case EquipmentType.Armour:
				return armourData[index];
			case EquipmentType.Bow:
				return bowsData[index];
			case EquipmentType.Arrow:
				return arrowsData[index];
		}
		return null;
	}

	SchematicsProgress GetProgress(EquipmentType equipmentType, int index)
	{
		switch (equipmentType)
		{
			case EquipmentType.Armour:
				return armourProgress[index];
			case EquipmentType.Bow:
				return bowProgress[index];
			case EquipmentType.Arrow:
				return arrowsProgress[index];
		}
		return null;
	}
}
