/*
 * Drives the armoury, bow and arrow screens end to end, the way a player would use them. Open
 * starts the game with GameScene, adds a Localization object, then builds the manager on an
 * inactive object, so Wire can fill its empty serialized fields before activation runs the
 * manager's start-up. Wire asks Widget for each missing reference. Widget wires components from
 * the game's own assembly in turn, so rows and popups get their own children. Tests then click
 * rows and popups and read texts, active flags and inventory state through the Inventory shortcut.
 * Each test begins with Host.Reset, either directly or through Open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The armoury screens built as a scene builds them: the manager with its rows, detail
/// panel and popups wired in the inspector, activated once GameData has started.
/// </summary>
public class ArmouryTests
{
	/// <summary>
	/// The getter runs on every access, so it follows whichever GameData.Instance the latest
	/// StartGame produced, even when one test opens two screens.
	/// </summary>
	static InventorySystem Inventory { get { return GameData.Instance.inventorySystem; } }

	/// <summary>
	/// Starts the game and opens the screen of manager type T. Every serialized reference left
	/// empty is wired to a fresh widget, and list fields of rows get three rows; popups start
	/// hidden, as in the scene.
	/// </summary>
	static T Open<T>(Action<GameData> inspector = null) where T : MonoBehaviour
	{
		// Reset comes before StartGame. The optional inspector callback is passed on unchanged;
		// RowsFollowTheRequirementsAndTheMaxLevel uses it to set test mode and a player level.
		Host.Reset();
		GameScene.StartGame(inspector);
		// The object is inactive while defaultFont is assigned, so the component already has its
		// font when enabling runs its Awake and OnEnable.
		GameObject localization = new GameObject("Localization");
		localization.SetActive(false);
		localization.AddComponent<Localization>().defaultFont = new Font();
		localization.SetActive(true);

		// The screen stays inactive while Wire fills the manager. Activating it afterwards runs
		// the manager's Awake and OnEnable with every reference already present.
		GameObject screen = new GameObject(typeof(T).Name);
		screen.SetActive(false);
		T manager = screen.AddComponent<T>();
		Wire(manager);
		screen.SetActive(true);
		return manager;
	}

	/// <summary>
	/// Walks from the component's concrete class up to, but not including, MonoBehaviour.
	/// DeclaredOnly makes each class report only its own fields, private ones included, so every
	/// field is visited once. As in the inspector, a field counts as serialized when it is public
	/// or marked SerializeField. HideInInspector fields are skipped, and so are fields already
	/// holding a value, which keeps values set by field initialisers.
	/// </summary>
	static void Wire(Component component)
	{
		for (Type type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField));
				if (!serialized || field.IsDefined(typeof(HideInInspector)) || field.GetValue(component) != null)
					continue;
				// A boxed value type is never null, so only reference fields get this far. For a
				// type that Widget does not build it returns null, and the field stays empty.
				field.SetValue(component, Widget(field.FieldType));
			}
		}
	}

	/// <summary>
	/// Returns, by field type, a bare GameObject, three sprites, a list of three rows, or a
	/// component on a new object of its own. Any other type gets null.
	/// </summary>
	static object Widget(Type type)
	{
		if (type == typeof(GameObject))
			return new GameObject("Object");
		// Three sprites, the same count that lists of rows get below.
		if (type == typeof(Sprite[]))
			return new[] { new Sprite(), new Sprite(), new Sprite() };
		// A List of a component type, such as manager.armourSchematicUI, gets three rows built
		// through this same method. The tests index them as rows[0] to rows[2].
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && typeof(Component).IsAssignableFrom(type.GetGenericArguments()[0]))
		{
			IList rows = (IList)Activator.CreateInstance(type);
			for (int i = 0; i < 3; i++)
				rows.Add(Widget(type.GetGenericArguments()[0]));
			return rows;
		}
		// Strings and other non-component reference types are left null.
		if (!typeof(Component).IsAssignableFrom(type))
			return null;
		GameObject gameObject = new GameObject(type.Name);
		// The new object starts inactive, so the component's own fields are wired before its Awake
		// runs.
		gameObject.SetActive(false);
		Component component = gameObject.AddComponent(type);
		// A Button gets an Image on the same object as its image.
		// RepairButtonBlinksUntilThePanelRepairs reads that image's enabled flag and colour.
		if (component is Button button)
			button.image = gameObject.AddComponent<Image>();
		// Only the game's own components are wired recursively, which gives rows their markers,
		// texts and child widgets. Unity types such as Image are left as added.
		if (type.Assembly == typeof(GameData).Assembly)
			Wire(component);
		// Any type whose name ends in PopUp stays hidden. Every other widget is switched on, which
		// runs its Awake after wiring.
		gameObject.SetActive(!type.Name.EndsWith("PopUp"));
		return component;
	}

	[Fact]
	public void ListShowsEachArmourAndClickSelectsIt()
	{
		ArmourManager manager = Open<ArmourManager>();
		List<ArmourSchematicUI> rows = manager.armourSchematicUI;

		// The starting armour fills the detail panel, the first row can be upgraded and the third
		// is locked behind level 3.
		Assert.Equal("Leather Armour", manager.armourUI.weaponName.text);
		Assert.Equal("100", manager.armourUI.armour.text);
		Assert.Equal("∞", manager.armourUI.durability.text);
		Assert.True(rows[0].selectedObject.activeSelf);
		Assert.True(rows[0].canUpgrade && rows[0].upgraderRequirementObject.activeSelf);
		Assert.Equal("200", rows[0].goldRequired.text);
		Assert.True(rows[2].isLocked && !rows[2].upgraderRequirementObject.activeSelf);
		Assert.Equal("unlock requirement", rows[2].requirementText.text);
		Assert.Equal("3", rows[2].reqPlayerLevel.text);

		// Host.Run gives the click 0.05 s of frames before the detail panel and the content's
		// scroll position of 175 are read.
		rows[1].OnClick();
		Host.Run(0.05f);
		Assert.True(rows[1].infoObject.activeSelf && rows[1].selectedObject.activeSelf);
		Assert.False(rows[0].selectedObject.activeSelf);
		Assert.Equal("Fire Armour", manager.armourUI.weaponName.text);
		Assert.Equal("10", manager.armourUI.durability.text);
		Assert.Equal(175f, manager.contentRectTransform.anchoredPosition.y);

		// Clicking the row that is already selected closes its info panel again.
		rows[1].OnClick();
		Assert.False(rows[1].infoObject.activeSelf);
	}

	[Fact]
	public void CompareShowsTheRememberedArmourBesideTheClickedOne()
	{
		ArmourManager manager = Open<ArmourManager>();
		// OnCompareClick remembers row 0's Leather Armour. The next row click opens the popup with
		// the remembered armour on side 1 and the clicked one on side 2, and canShowCompare is
		// expected to be false afterwards.
		manager.armourSchematicUI[0].OnCompareClick();
		manager.armourSchematicUI[1].OnClick();

		ArmourComparePopUp popUp = manager.bowComparePop;
		Assert.True(popUp.gameObject.activeSelf);
		Assert.False(manager.canShowCompare);
		Assert.Equal("Leather Armour", popUp.weaponName1.text);
		Assert.Equal("Fire Armour", popUp.weaponName2.text);
		Assert.Equal("25%", popUp.elementalDamageReduction2.text);
		Assert.Equal("∞", popUp.durability1.text);
		Assert.Equal("10", popUp.durability2.text);
		Assert.False(popUp.elementalAffinityImage1.gameObject.activeSelf);
		Assert.True(popUp.elementalAffinityImage2.gameObject.activeSelf);

		// Each icon follows its own armour: Fire beside Leather keeps its icon, Fire beside Frost
		// shows both again.
		popUp.Show(Inventory.armourData[1], Inventory.armourProgress[1], Inventory.armourData[0], Inventory.armourProgress[0]);
		Assert.True(popUp.elementalAffinityImage1.gameObject.activeSelf);
		Assert.False(popUp.elementalAffinityImage2.gameObject.activeSelf);
		// With Frost, index 2, as the second armour, icon 2 must come back on after the previous
		// call switched it off.
		popUp.Show(Inventory.armourData[1], Inventory.armourProgress[1], Inventory.armourData[2], Inventory.armourProgress[2]);
		Assert.True(popUp.elementalAffinityImage2.gameObject.activeSelf);
	}

	[Fact]
	public void ALaterCompareIsNotCancelledByAnEarlierOnesRow()
	{
		BowManager bows = Open<BowManager>();
		// Row 0 starts the first compare and row 1 ends it, then the popup is closed. The roles
		// are reversed for the second compare, which must stay open after row 0's click.
		bows.bowSchematicsUI[0].OnCompareClick();
		bows.bowSchematicsUI[1].OnClick();
		bows.bowComparePop.OnBackClick();
		bows.bowSchematicsUI[1].OnCompareClick();
		bows.bowSchematicsUI[0].OnClick();
		Assert.True(bows.bowComparePop.gameObject.activeSelf);
		Assert.Equal("Long Bow", bows.bowComparePop.weaponName1.text);

		// Fire beside Iron keeps the fire icon, and the next compare shows it again on side 2.
		ArrowManager arrows = Open<ArrowManager>();
		ArrowComparePopUp popUp = arrows.bowComparePop;
		arrows.arrowSchematicsUI[1].OnCompareClick();
		arrows.arrowSchematicsUI[0].OnClick();
		Assert.True(popUp.elementalAffinityImage1.gameObject.activeSelf);
		popUp.OnBackClick();
		arrows.arrowSchematicsUI[0].OnCompareClick();
		arrows.arrowSchematicsUI[1].OnClick();
		Assert.True(popUp.gameObject.activeSelf);
		Assert.True(popUp.elementalAffinityImage2.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(500, true)]
	[InlineData(199, false)]
	public void UpgradeTakesItsPriceOrIsRefused(int gold, bool upgraded)
	{
		ArmourManager manager = Open<ArmourManager>();
		// Consumes the current gold minus the case's amount, so exactly that many coins remain.
		// For example, 500 covers the 200 price and 199 falls one coin short.
		GameData.Instance.ConsumeResource(GameResource.Gold, GameData.Instance.GetResource(GameResource.Gold) - gold);
		// Cloth is read after the gold change, so the upgrade's 20 cloth can be checked as a
		// difference.
		int cloth = GameData.Instance.GetResource(GameResource.Cloth);
		manager.armourSchematicUI[0].OnUpgradeClick();
		ArmourUpgradePopUp popUp = manager.armourUpgradePopUp;
		Assert.True(popUp.gameObject.activeSelf);
		Assert.Equal("150", popUp.armourValue2.text);

		// With 500 gold, confirm pays 200 gold and 20 cloth, takes the armour from level 1 to 2
		// and from armour 100 to 150, and closes the popup. With 199 gold it changes nothing and
		// the popup stays open.
		popUp.OnConfirmClick();

		ArmourProgress progress = Inventory.armourProgress[0];
		Assert.Equal(upgraded ? 2 : 1, progress.currentLevel);
		Assert.Equal(upgraded ? 150 : 100, progress.armour);
		Assert.Equal(upgraded ? gold - 200 : gold, GameData.Instance.GetResource(GameResource.Gold));
		Assert.Equal(upgraded ? cloth - 20 : cloth, GameData.Instance.GetResource(GameResource.Cloth));
		Assert.Equal(!upgraded, popUp.gameObject.activeSelf);
		Assert.Equal(upgraded ? "150" : "100", manager.armourUI.armour.text);
	}

	[Fact]
	public void UpgradeBeyondTheRequirementsShowsWhatIsMissing()
	{
		ArmourManager manager = Open<ArmourManager>();
		// The inventory is upgraded directly, without payment, and UpdateValue refreshes the rows.
		// The next upgrade then opens the requirement popup, showing def 2 and player level 2,
		// instead of the upgrade popup.
		Inventory.UpgradeArmour(0);
		manager.UpdateValue();
		manager.armourSchematicUI[0].OnUpgradeClick();

		UpgradeReqiredPopUp popUp = manager.upgradeReqiredPop;
		Assert.True(popUp.gameObject.activeSelf);
		Assert.False(manager.armourUpgradePopUp.gameObject.activeSelf);
		Assert.Equal("def", popUp.attributeName.text);
		Assert.Equal("2", popUp.attributeValue.text);
		Assert.Equal("2", popUp.playerLevel.text);
	}

	[Fact]
	public void RowsFollowTheRequirementsAndTheMaxLevel()
	{
		// The callback puts GameData into test mode at player level 2. At that level, arrow row 1
		// is expected to start locked.
		ArrowManager manager = Open<ArrowManager>(gameData => { gameData.isTestMode = true; gameData.playerTestLevel = 2; });
		List<ArrowSchematicsUI> rows = manager.arrowSchematicsUI;
		Assert.True(rows[1].isLocked);

		// STR 1 and two free upgrades of arrow 0 are expected to unlock row 1 and bring row 0 to
		// its top level. At that level row 0 neither upgrades nor shows requirements, and its info
		// box measures 740 by 87.
		GameData.Instance.SetAttributes(AttributeType.STR, 1);
		Inventory.UpgradeArrow(0);
		Inventory.UpgradeArrow(0);
		manager.UpdateValue();

		Assert.True(!rows[1].isLocked && rows[1].canUpgrade);
		Assert.False(rows[0].canUpgrade || rows[0].requirementObject.activeSelf);
		Assert.Equal(new Vector2(740, 87), rows[0].infoRectransform.sizeDelta);
		rows[0].OnClick();
		// After the two upgrades the detail damage is expected to be 1.5 times the base arrow
		// damage, rounded to the nearest integer.
		float damage = 1.5f * GameData.Instance.plrLvlUpData.arrowBaseDamage;
		Assert.Equal(Mathf.RoundToInt(damage).ToString(), manager.arrowUI.damage.text);
	}

	[Fact]
	public void EquipMakesTheArmourCurrentAndTheOnlyActiveOne()
	{
		ArmourManager manager = Open<ArmourManager>();
		// Equipping row 1 is expected to move both the current armour and the equipped marker to
		// it, clearing them from row 0.
		manager.armourSchematicUI[1].EquipItem();

		Assert.Same(Inventory.armourProgress[1], Inventory.currentArmourProgress);
		Assert.False(Inventory.armourProgress[0].isCurrentActive);
		Assert.True(manager.armourSchematicUI[1].equippedObject.activeSelf);
		Assert.False(manager.armourSchematicUI[0].equippedObject.activeSelf);
	}

	[Fact]
	public void WornOutBowIsRepairedForItsCostThenEquipped()
	{
		BowManager manager = Open<BowManager>();
		// With noOfMissionDurable at 0, equipping opens the repair popup instead of equipping.
		// Only OnRepairClick, which costs 40 gold and restores 8 missions, completes the equip and
		// turns the repair button off.
		Inventory.bowProgress[1].noOfMissionDurable = 0;
		manager.bowSchematicsUI[1].OnClick();
		Assert.True(manager.bowUI.repairButton.interactable);

		manager.bowSchematicsUI[1].EquipItem();
		Assert.True(manager.repairPopUp.gameObject.activeSelf);
		Assert.NotSame(Inventory.bowProgress[1], Inventory.currentBowProgress);

		int gold = GameData.Instance.GetResource(GameResource.Gold);
		manager.repairPopUp.OnRepairClick();
		Assert.Equal(gold - 40, GameData.Instance.GetResource(GameResource.Gold));
		Assert.Equal(8, Inventory.bowProgress[1].noOfMissionDurable);
		Assert.False(manager.repairPopUp.gameObject.activeSelf);
		Assert.Same(Inventory.bowProgress[1], Inventory.currentBowProgress);
		Assert.False(manager.bowUI.repairButton.interactable);
	}

	[Fact]
	public void RepairButtonBlinksUntilThePanelRepairs()
	{
		BowManager manager = Open<BowManager>();
		// At 3 missions left, SetValue is expected to start the repair button blinking red; 0.8 s
		// later the image is disabled. After OnRepair restores 25 missions, 2 s later the image is
		// enabled and white again.
		Inventory.bowProgress[0].noOfMissionDurable = 3;
		manager.bowUI.SetValue();
		Host.Run(0.8f);
		Assert.False(manager.bowUI.repairButton.image.enabled);
		Assert.Equal(Color.red, manager.bowUI.repairButton.image.color);

		manager.bowUI.OnRepair();
		Host.Run(2f);
		Assert.Equal(25, Inventory.bowProgress[0].noOfMissionDurable);
		Assert.True(manager.bowUI.repairButton.image.enabled);
		Assert.Equal(Color.white, manager.bowUI.repairButton.image.color);
		Assert.Equal("∞", manager.bowUI.durability.text);
	}

	[Fact]
	public void HeroWearsTheEquippedArmourMaterials()
	{
		Host.Reset();
		GameScene.StartGame();
		Inventory.Equip(EquipmentType.Armour, 2);
		GameObject hero = new GameObject("Abhimanyu");
		hero.SetActive(false);
		AbhimanyuArmour look = hero.AddComponent<AbhimanyuArmour>();
		// The hero is assembled inactive with three armour and three quiver materials. Activation
		// therefore starts it with armour 2, the one equipped beforehand.
		look.armorMaterials = new[] { new Material(), new Material(), new Material() };
		look.quiverMaterials = new[] { new Material(), new Material(), new Material() };
		look.skinnedMesh = new[] { hero.AddComponent<SkinnedMeshRenderer>() };
		look.mesh = new[] { new GameObject("Helmet").AddComponent<MeshRenderer>() };
		look.quiver = new GameObject("Quiver").AddComponent<MeshRenderer>();
		hero.SetActive(true);

		// At 0.1 s the helmet still has no material, but by 0.3 s every renderer uses the index-2
		// materials. The materials are therefore applied after a delay that falls between those
		// two times.
		Host.Run(0.1f);
		Assert.Null(look.mesh[0].material);
		Host.Run(0.2f);
		Assert.Same(look.armorMaterials[2], look.skinnedMesh[0].material);
		Assert.Same(look.armorMaterials[2], look.mesh[0].material);
		Assert.Same(look.quiverMaterials[2], look.quiver.material);
	}

	[Fact]
	public void DragTurnsTheModelAndReleaseEasesItBack()
	{
		Host.Reset();
		GameObject screen = new GameObject("Preview");
		screen.SetActive(false);
		AbhimanyuArmouryRotation rotation = screen.AddComponent<AbhimanyuArmouryRotation>();
		// The model is assigned before the screen is activated, so the component starts with it.
		rotation.abhimnayu = new GameObject("Model").transform;
		screen.SetActive(true);
		PointerEventData drag = new PointerEventData { delta = new Vector2(10, 0) };

		// A drag without a preceding pointer down must leave the model unturned.
		rotation.OnDrag(drag);
		Assert.Equal(Quaternion.identity, rotation.abhimnayu.rotation);
		rotation.OnPointerDown(drag);
		rotation.OnDrag(drag);
		// After pointer down, a 10-pixel drag and one 0.1 s frame, the model is expected to sit at
		// -3 degrees about y.
		Host.Frame(0.1f);
		Assert.Equal(-3f, Angle(rotation.abhimnayu), 2);

		// One second after release, the angle must lie strictly between -2.9 and -0.1. It has
		// moved back toward 0 but has neither reached it nor overshot.
		rotation.OnPointerUp(drag);
		Host.Run(1f);
		float eased = Angle(rotation.abhimnayu);
		Assert.InRange(eased, -2.9f, -0.1f);
	}

	/// <summary>
	/// Maps the y Euler angle from 0..360 onto -180..180, so 357 reads as -3 and small turns either
	/// way compare as small numbers.
	/// </summary>
	static float Angle(Transform transform)
	{
		float y = transform.rotation.eulerAngles.y;
		return y > 180 ? y - 360 : y;
	}
}
