/*
 * Checks the player progress held by GameData, started through GameScene.StartGame, with
 * SyncClient as the store that saves go to and reads come from. NewGame starts each test as a new
 * player, and Restart reopens the saved PlayerPrefs file so a second start reads what the first
 * one saved. Some tests write JSON straight into SyncClient and call ReadPlayerData to see how
 * stored values are corrected. The diamond-chance theory calls its methods by name through
 * reflection, so one test covers four families of get, increase and reset methods.
 */
using System.IO;
using System.Reflection;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// Progress and saved data: start-up with and without saved data, level-up, resources,
/// diamond chances, statistics and test mode, through GameData as the start builds it.
/// </summary>
public class ProgressTests
{
    // Host.Reset empties PlayerPrefs in memory, so each start is a new player's.
    static GameData NewGame()
    {
        Host.Reset();
        return GameScene.StartGame();
    }

    // A later start of the program: the saved PlayerPrefs file is read again.
    static GameData Restart()
    {
        Host.Reset();
        // Setting the path, even to its own value, is what makes the file load again. Without it
        // the start would see only the reset's empty PlayerPrefs.
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        return GameScene.StartGame();
    }

    [Fact]
    public void StartWithoutSavedData_MakesANewPlayerAndSavesIt()
    {
        GameData gameData = NewGame();

        Assert.Empty(Host.Exceptions);
        Assert.True(gameData.isInit);
        // A new player gets level 1, 500 gold, 10 diamonds, a boss diamond chance of 0.1, and 100
        // XP needed for the next level.
        Assert.Equal(1, gameData.GetPlayerLvl());
        Assert.Equal(500, gameData.GetResource(GameResource.Gold));
        Assert.Equal(10, gameData.GetResource(GameResource.Diamond));
        Assert.Equal(0.1f, gameData.GetCurDiaProbForBoss());
        Assert.Equal(1, gameData.plrLvlUpData.levelNo);
        Assert.Equal(100, gameData.plrLvlUpData.requiredXp);
        Assert.False(string.IsNullOrEmpty(SyncClient.Instance.GetData(GameData.playerProData)));
    }

    // Player, missions and armoury progress are saved together and read back by the next start.
    [Fact]
    public void SecondStart_ReadsWhatTheFirstSaved()
    {
        GameData gameData = NewGame();
        gameData.AddResource(GameResource.Gold, 250);
        gameData.AddResource(GameResource.XP, 40);
        gameData.SetAttributes(AttributeType.DEF, 2);
        // Mission 1 is made current first, so the death below is recorded against it.
        gameData.missionsData.currentMissionData = gameData.missionsData.missions[1];
        gameData.IncrementMissionDeath();
        gameData.AddTotalKill(0, 4);
        // Arrow 0 goes from level 1 to 2, which shows after the restart as a damage multiplier of
        // 1.25.
        gameData.inventorySystem.UpgradeArrow(0);
        gameData.inventorySystem.Equip(EquipmentType.Armour, 1);
        gameData.SaveData();

        gameData = Restart();

        Assert.Empty(Host.Exceptions);
        // Gold reads 500 + 250 = 750 after the restart.
        Assert.Equal(750, gameData.GetResource(GameResource.Gold));
        Assert.Equal(40, gameData.GetResource(GameResource.XP));
        Assert.Equal(2, gameData.GetAttributePoint(AttributeType.DEF));
        // Base HP 100 at level 1, and each DEF point adds 5%.
        Assert.Equal(110f, gameData.plrLvlUpData.effectedHealthPoint, 3);
        Assert.Equal(4, gameData.GetTotalEnemyUnitsKilled(0));
        Assert.Equal(1, gameData.missionsData.levelsProData[0].missionsProData[1].noOfDeaths);
        InventorySystem inventory = gameData.inventorySystem;
        Assert.Equal(2, inventory.arrowsProgress[0].currentLevel);
        Assert.Equal(1.25f, inventory.currentArrowProgress.damageMultiplayer);
        Assert.Same(inventory.armourProgress[1], inventory.currentArmourProgress);
    }

    // With the network on and Facebook logged in, the start adds the login, synchronizes with the
    // cloud dataset and then reads the progress it held, here on a device with nothing saved.
    [Fact]
    public void OnlineStart_ReadsTheProgressTheCloudHeld()
    {
        GameData gameData = NewGame();
        if (Directory.Exists(Cloud.Dataset.Folder))
        {
            // The cloud folder is removed so the dataset holds only what this test synchronizes.
            Directory.Delete(Cloud.Dataset.Folder, true);
        }
        gameData.AddResource(GameResource.Gold, 100);
        gameData.SavePlayerData();
        // The cloud now holds 500 + 100 = 600 gold. The reset that follows clears the device's own
        // data.
        SyncClient.Instance.FBSynchronize();

        Host.Reset();
        Application.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
        FB.LogIn("token");
        gameData = GameScene.StartGame();

        Assert.Equal("token", SyncClient.Instance.Credentials.Logins["graph.facebook.com"]);
        Assert.True(gameData.isInit);
        // A local new start would give 500, so 600 can only have come from the cloud.
        Assert.Equal(600, gameData.GetResource(GameResource.Gold));
    }

    [Fact]
    public void StoredLevelBelowOne_IsRaisedToOne()
    {
        GameData gameData = NewGame();
        // The stored level 0 is raised to 1 while the other stored fields, such as gold 7, are
        // kept.
        SyncClient.Instance.PutData(GameData.playerProData, "{\"levelNo\":0,\"gold\":7}");

        gameData.ReadPlayerData();

        Assert.Equal(1, gameData.GetPlayerLvl());
        Assert.Equal(7, gameData.GetResource(GameResource.Gold));
        Assert.Equal(1, gameData.plrLvlUpData.levelNo);
    }

    [Fact]
    public void LevelUp_RaisesOneLevelPerCallAndKeepsTheSurplus()
    {
        GameData gameData = NewGame();
        int events = 0;
        gameData.OnConsumeResource += () => events++;
        // With 350 XP the first call spends 100 to reach level 2, leaving 250. The second spends
        // 200 to reach level 3, leaving 50. The third fails because 50 is below the 400 that level
        // 3 needs.
        gameData.AddResource(GameResource.XP, 350);

        Assert.True(gameData.CheckForLevelUp());
        Assert.Equal(2, gameData.GetPlayerLvl());
        Assert.Equal(250, gameData.GetResource(GameResource.XP));
        Assert.Equal(1, gameData.GetTotalAttributePoints());
        Assert.Equal(2, gameData.plrLvlUpData.levelNo);
        Assert.Equal(200, gameData.plrLvlUpData.requiredXp);
        Assert.Equal(120f, gameData.plrLvlUpData.effectedHealthPoint);

        Assert.True(gameData.CheckForLevelUp());
        Assert.False(gameData.CheckForLevelUp());
        Assert.Equal(3, gameData.GetPlayerLvl());
        Assert.Equal(50, gameData.GetResource(GameResource.XP));
        Assert.Equal(3, events);
    }

    // Reaching level two flags the armoury tutorial (TutorialTests runs it) unless it is done;
    // level three never flags it.
    [Fact]
    public void LevelUp_FlagsTheArmouryTutorialOnlyAtLevelTwoUnlessItIsDone()
    {
        GameData gameData = NewGame();
        // With the tutorial marked done, reaching level 2 does not flag it. After it is reopened,
        // the step to level 3 still does not flag it.
        PlayerPrefs.SetInt("IsArmouryTutorialCompleted", 1);
        gameData.AddResource(GameResource.XP, 100);
        Assert.True(gameData.CheckForLevelUp());
        Assert.False(gameData.hasAbhimanyuLevelledUp);

        PlayerPrefs.SetInt("IsArmouryTutorialCompleted", 0);
        gameData.AddResource(GameResource.XP, 200);
        Assert.True(gameData.CheckForLevelUp());
        Assert.False(gameData.hasAbhimanyuLevelledUp);
    }

    [Theory]
    [InlineData(GameResource.Gold, 500)]
    [InlineData(GameResource.Diamond, 10)]
    [InlineData(GameResource.Wood, 50)]
    [InlineData(GameResource.Alloy, 50)]
    [InlineData(GameResource.Cloth, 50)]
    public void Currency_IsConsumedOnlyWhenCoveredAndReadsZeroBelowZero(GameResource resource, int start)
    {
        GameData gameData = NewGame();
        int events = 0;
        gameData.OnConsumeResource += () => events++;

        // One more than the balance is not covered, so nothing is taken, yet the call still raises
        // OnConsumeResource. Two calls give two events.
        gameData.ConsumeResource(resource, start + 1);
        Assert.Equal(start, gameData.GetResource(resource));
        gameData.ConsumeResource(resource, start);
        Assert.Equal(0, gameData.GetResource(resource));
        Assert.Equal(2, events);

        // The balance is stored as -30 but reads as 0. Adding 40 therefore gives 10, not 40.
        gameData.AddResource(resource, -30);
        Assert.Equal(0, gameData.GetResource(resource));
        gameData.AddResource(resource, 40);
        Assert.Equal(10, gameData.GetResource(resource));
    }

    [Fact]
    public void Xp_IsAlwaysConsumedAndMayGoNegative()
    {
        GameData gameData = NewGame();
        gameData.AddResource(GameResource.XP, 20);

        // XP is taken without checking the balance, so 20 − 50 = −30.
        gameData.ConsumeResource(GameResource.XP, 50);

        Assert.Equal(-30, gameData.GetResource(GameResource.XP));
        Assert.False(gameData.CheckForLevelUp());
    }

    [Theory]
    [InlineData("Mission5Star", 0.05f, 0.4f)]
    [InlineData("Achiv", 0.05f, 0.4f)]
    [InlineData("Boss", 0.1f, 0.8f)]
    [InlineData("Challenge", 0.05f, 0.4f)]
    public void DiamondChance_DoublesWithinItsRangeAndResetsToMin(string kind, float min, float max)
    {
        GameData gameData = NewGame();
        float Get() => (float)Call(gameData, "GetCurDiaProbFor" + kind);

        Assert.Equal(min, Get());
        // Each increase doubles the chance: 0.05 → 0.1 → 0.2 → 0.4, or 0.1 → 0.8 for Boss. A
        // fourth increase stays at the maximum.
        Call(gameData, "IncriCurDiaProbFor" + kind);
        Assert.Equal(min * 2, Get(), 5);
        Call(gameData, "IncriCurDiaProbFor" + kind);
        Call(gameData, "IncriCurDiaProbFor" + kind);
        Assert.Equal(max, Get(), 5);
        Call(gameData, "IncriCurDiaProbFor" + kind);
        Assert.Equal(max, Get(), 5);
        Call(gameData, "ResetCurDiaProbFor" + kind);
        Assert.Equal(min, Get());

        // A stored chance of 0 is raised to the minimum by the clamp.
        SyncClient.Instance.PutData(GameData.playerProData, "{\"levelNo\":1}");
        gameData.ReadPlayerData();
        Call(gameData, "IncriCurDiaProbFor" + kind);
        Assert.Equal(min, Get());
    }

    static object Call(GameData gameData, string method)
    {
        // The looked-up methods are public instance methods that take no arguments, hence the null
        // argument list.
        return typeof(GameData).GetMethod(method, BindingFlags.Public | BindingFlags.Instance).Invoke(gameData, null);
    }

    [Fact]
    public void MissionDeaths_CountPerMissionAndTiesKeepTheEarlierMission()
    {
        GameData gameData = NewGame();
        MissionsData missions = gameData.missionsData;
        missions.currentMissionData = missions.missions[0];
        // Missions 0 and 1 tie at one death each, and the earlier mission, 0, is reported. A
        // second death in mission 1 makes it the one with the most deaths, with 3 deaths in all.
        gameData.IncrementMissionDeath();

        missions.currentMissionData = missions.missions[1];
        gameData.IncrementMissionDeath();
        Assert.Equal(0, gameData.GetMostDeathsInMission(0));

        gameData.IncrementMissionDeath();
        Assert.Equal(1, gameData.GetMostDeathsInMission(0));
        Assert.Equal(3, gameData.GetTotalDeaths(0));
        Assert.Equal(2, missions.currentMissionProData.noOfDeaths);
    }

    [Fact]
    public void Statistics_AveragesGuardZeroAndMaximaKeepTheHighest()
    {
        GameData gameData = NewGame();
        // Before anything is played, every average reads 0 instead of dividing by zero.
        Assert.Equal(0, gameData.GetAverageKillsPerMinute(0));
        Assert.Equal(0, gameData.GetAverageTimePerMission(0));
        Assert.Equal(0, gameData.GetAverageDeathsPerMission(0));
        Assert.Equal(0, gameData.GetAverageDamagePerMinute(0));

        // 1800 seconds reads back as 30 minutes. That gives 90 / 30 = 3 kills and 600 / 30 = 20
        // damage per minute, and 30 / 5 = 6 minutes per mission.
        gameData.AddTotalTimePlayed(0, 1800f);
        gameData.AddTotalKill(0, 90);
        gameData.AddTotalDamage(0, 600);
        for (int i = 0; i < 5; i++)
        {
            gameData.IncrementMissionPlayed(0);
        }
        Assert.Equal(30f, gameData.GetTotalTimePlayed(0));
        Assert.Equal(3, gameData.GetAverageKillsPerMinute(0));
        Assert.Equal(6, gameData.GetAverageTimePerMission(0));
        Assert.Equal(20, gameData.GetAverageDamagePerMinute(0));

        // Each maximum keeps the higher value: 12 stays over a later 4, and 5 replaces 3.
        gameData.SetMaxComboAchieved(0, 12);
        gameData.SetMaxComboAchieved(0, 4);
        gameData.SetBestMultiKill(0, 3);
        gameData.SetBestMultiKill(0, 5);
        Assert.Equal(12, gameData.GetMaxComboAchieved(0));
        Assert.Equal(5, gameData.GetHighestMultiKill(0));
    }

    [Fact]
    public void SupportKills_AreReportedAsMagicalUnits()
    {
        GameData gameData = NewGame();

        // Kills of unit type SUP are counted under magical units.
        gameData.AddEnemyKilledOfUnitType(0, EnemyUnitType.SUP, 2);

        Assert.Equal(2, gameData.GetMagicalEnemyUnitsKilled(0));
    }

    [Fact]
    public void TestMode_SetsTheLevelInMemoryOnly()
    {
        Host.Reset();
        // The callback sets test mode before the start, so the player begins at level 3, which
        // needs 400 XP.
        GameData gameData = GameScene.StartGame(data => { data.isTestMode = true; data.playerTestLevel = 3; });

        Assert.Equal(3, gameData.GetPlayerLvl());
        Assert.Equal(400, gameData.plrLvlUpData.requiredXp);

        // The test level is never saved, so the next start is back at level 1.
        gameData = Restart();
        Assert.Equal(1, gameData.GetPlayerLvl());
    }
}
