using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class MissionTests
{
    // The start: the example's scene plays the first mission to its end; the hero's arrows kill the
    // wave's three skeletons and the kills are saved.
    [Fact]
    public void Start_PlaysTheFirstMissionToItsEnd()
    {
        Host.Reset();
        Program.Main();
        Assert.Equal(3, GameData.Instance.GetEnemyKilledByRanged(0));
        Assert.Contains("\"totalEnemyKill\":3", SyncClient.Instance.GetData("MissionsProData"));
        Assert.Contains("\"totalSkeletonSwordSoldierEnmeyKilled\":3", SyncClient.Instance.GetData("MissionsProData"));
        Assert.Empty(Host.Exceptions);
    }

    static void Log(UnityEvent e, List<string> log, string what)
    {
        e.AddListener(() => log.Add(what));
    }

    // OnMissionStart starts the sub-wave; its points take enemies from the pool (delay 2,
    // delta 1, cap 2: at 2 s and 3 s, the third waits for a death); deaths free slots, the last ends
    // the sub-wave and then the mission; the dead go back to the pool.
    [Fact]
    public void Mission_SpawnsFromPool_DeathsFreeSlots_LastDeathEndsWaveThenMission()
    {
        var log = new List<string>();
        Host.Reset();
        MissionConfiguration mission = MissionScene.Build(0, out SpawnManager manager);
        SpawnSubWave wave = MissionScene.Wave(mission.transform, 2f, 1f, 2,
            new Vector3(0, 0, 10), new Vector3(3, 0, 10), new Vector3(-3, 0, 10));
        mission.missionWaves.Add(wave);
        mission.OnMissionStart.AddListener(wave.Spawn);
        Log(mission.OnMissionStart, log, "start");
        Log(wave.onWaveEnd, log, "wave end");
        Log(mission.OnMissionEnd, log, "mission end");
        manager.gameObject.SetActive(true);

        Host.Run(1.9f);
        Assert.Equal(new[] { "start" }, log);
        Assert.Empty(wave.m_enemySpawned);
        Host.Run(0.2f);
        Enemy first = Assert.Single(wave.m_enemySpawned);
        Assert.InRange((first.transform.position - new Vector3(0, 0, 10)).magnitude, 0f, 0.5f);
        Assert.Same(wave, first.linkedEvent);
        Assert.Same(first, manager.GetClosestEnemy(SpawnPoint.HittableType.AnyWeapon, Abhimanyu.Instance.m_transform));
        Host.Run(2f);
        Assert.Equal(2, wave.m_enemySpawned.Count);

        first.ForceKill();
        Assert.Single(wave.m_enemySpawned);
        Host.Run(1.1f);
        Assert.Equal(2, wave.m_enemySpawned.Count);
        Assert.True(wave.m_allSpawned);
        Assert.Equal(new[] { "start" }, log);

        foreach (Enemy enemy in wave.m_enemySpawned.ToArray())
        {
            enemy.ForceKill();
        }
        Host.Frame();
        Assert.Equal(new[] { "start", "wave end", "mission end" }, log);
        Assert.Equal(3, GameData.Instance.GetTotalEnemyUnitsKilled(0));
        Assert.Null(manager.GetClosestEnemy(SpawnPoint.HittableType.AnyWeapon, Abhimanyu.Instance.m_transform));
        Host.Run(3.1f);
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal(new[] { "start", "wave end", "mission end" }, log);
        Assert.Empty(Host.Exceptions);
    }

    // A sub-wave never started is never complete, so its parent and the mission wait for it; a
    // point whose pool is missing spawns nothing but is used up, so the sub-wave still ends; nor does
    // it register anything to target.
    [Fact]
    public void SubWave_CompleteOnlyOnceStartedWithChildrenDone_MissingPoolUsesUpItsPoint()
    {
        var log = new List<string>();
        Host.Reset();
        MissionConfiguration mission = MissionScene.Build(0, out SpawnManager manager);
        SpawnSubWave parent = MissionScene.Wave(mission.transform, 0f, 1f, 2);
        SpawnSubWave child = MissionScene.Wave(parent.transform, 1f, 1f, 2);
        child.m_spawnPoints = new[] { MissionScene.Point(child.transform, Vector3.zero, SpawnPoint.HittableType.AnyWeapon, "NoSuchPool") };
        parent.subWaves.Add(child);
        mission.missionWaves.Add(parent);
        mission.OnMissionStart.AddListener(parent.Spawn);
        Log(parent.onWaveEnd, log, "parent end");
        Log(child.onWaveEnd, log, "child end");
        Log(mission.OnMissionEnd, log, "mission end");
        manager.gameObject.SetActive(true);

        Host.Run(3f);
        Assert.True(parent.m_allSpawned);
        Assert.False(child.IsComplete());
        Assert.Empty(log);

        child.Spawn();
        Host.Run(0.9f);
        Assert.Empty(log);
        Host.Run(0.2f);
        log.Sort();
        Assert.Equal(new[] { "child end", "mission end", "parent end" }, log);
        Assert.Empty(child.m_enemySpawned);
        child.m_spawnPoints[0].SpawnAndAdd();
        Assert.Null(manager.GetClosestEnemy(SpawnPoint.HittableType.AnyWeapon, Abhimanyu.Instance.m_transform));
    }

    // Game over (as Hodor or the hero's death requests it) ends the mission once HsGameOver's wait
    // is over: the spawned enemies are deactivated, the hero and the mission clock stop, and no
    // sub-wave spawns any more.
    [Fact]
    public void GameOver_DeactivatesEnemies_StopsHeroAndWaves()
    {
        Host.Reset();
        MissionConfiguration mission = MissionScene.Build(0, out SpawnManager manager);
        SpawnSubWave wave = MissionScene.Wave(mission.transform, 0f, 3f, 5,
            new Vector3(0, 0, 10), new Vector3(3, 0, 10));
        mission.missionWaves.Add(wave);
        mission.OnMissionStart.AddListener(wave.Spawn);
        manager.gameObject.SetActive(true);
        Host.Run(0.5f);
        Enemy enemy = Assert.Single(wave.m_enemySpawned);

        HudManager.Instance.RequestState("GameOver");
        Host.Run(2.1f);
        Assert.False(enemy.gameObject.activeSelf);
        Assert.False(Abhimanyu.Instance.enabled);
        float time = manager.m_gameTime;
        Host.Run(3f);
        Assert.Single(wave.m_enemySpawned);
        Assert.Equal(time, manager.m_gameTime);
    }

    // The closest-target rules by hittable type: AnyWeapon takes every enemy, an exact match
    // always counts, otherwise DontHit and sword/arrow mismatches are skipped (the farther AnyWeapon
    // enemy is then found).
    [Theory]
    [InlineData(SpawnPoint.HittableType.AnyWeapon, SpawnPoint.HittableType.DontHit, true)]
    [InlineData(SpawnPoint.HittableType.DontHit, SpawnPoint.HittableType.DontHit, true)]
    [InlineData(SpawnPoint.HittableType.OnlyArrow, SpawnPoint.HittableType.AnyWeapon, true)]
    [InlineData(SpawnPoint.HittableType.OnlyArrow, SpawnPoint.HittableType.DontHit, false)]
    [InlineData(SpawnPoint.HittableType.OnlyArrow, SpawnPoint.HittableType.OnlySword, false)]
    [InlineData(SpawnPoint.HittableType.OnlySword, SpawnPoint.HittableType.OnlyArrow, false)]
    public void ClosestEnemy_ByHittableType(SpawnPoint.HittableType asked, SpawnPoint.HittableType enemyType, bool eligible)
    {
        Host.Reset();
        MissionConfiguration mission = MissionScene.Build(0, out SpawnManager manager);
        SpawnPoint near = MissionScene.Point(mission.transform, new Vector3(0, 0, -15), enemyType);
        SpawnPoint far = MissionScene.Point(mission.transform, new Vector3(0, 0, 10), SpawnPoint.HittableType.AnyWeapon);
        manager.gameObject.SetActive(true);
        Host.Frame();
        far.SpawnAndAdd();
        near.SpawnAndAdd();

        Enemy found = manager.GetClosestEnemy(asked, Abhimanyu.Instance.m_transform);
        Assert.Equal((eligible ? near : far).transform.position, found.transform.position);
    }

    // Flagged enemies below y = -0.8 are never picked; the next nearest is.
    [Fact]
    public void ClosestEnemy_SkipsFlaggedEnemiesBelowGround()
    {
        Host.Reset();
        MissionConfiguration mission = MissionScene.Build(0, out SpawnManager manager);
        SpawnPoint low = MissionScene.Point(mission.transform, new Vector3(0, -1f, -18), SpawnPoint.HittableType.AnyWeapon);
        SpawnPoint far = MissionScene.Point(mission.transform, new Vector3(0, 0, 10), SpawnPoint.HittableType.AnyWeapon);
        manager.gameObject.SetActive(true);
        Host.Frame();
        low.SpawnAndAdd();
        Enemy nearest = manager.GetClosestEnemy(SpawnPoint.HittableType.OnlyArrow, Abhimanyu.Instance.m_transform);
        Assert.Equal(low.transform.position, nearest.transform.position);

        nearest.m_dontShootIfBelowGround = true;
        Assert.Null(manager.GetClosestEnemy(SpawnPoint.HittableType.OnlyArrow, Abhimanyu.Instance.m_transform));
        far.SpawnAndAdd();
        Assert.Equal(far.transform.position,
            manager.GetClosestEnemy(SpawnPoint.HittableType.OnlyArrow, Abhimanyu.Instance.m_transform).transform.position);
    }
}
