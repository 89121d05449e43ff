using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

/// <summary>
/// A mission scene as the game's scenes hold it: GameData with one of the shipped missions current,
/// the hero, EnemyRegistry, EnemyConfig, a pool of a plain enemy under the pools, and SpawnManager with
/// the mission's MissionConfiguration (named as the mission's m_waveName). SpawnManager is returned
/// inactive so the caller adds sub-waves and points, then activates it as loading the scene does.
/// </summary>
static class MissionScene
{
    public const string EnemyPool = "Skeleton";
    static GameObject s_prefabs;

    public static MissionConfiguration Build(int mission, out SpawnManager manager)
    {
        Host.Reset();
        GameScene.StartGame(g => g.missionsData.currentMissionData = g.missionsData.missions[mission]);
        HeroScene.BuildHero(new Vector3(0, 0, -20));
        new GameObject("EnemyRegistry").AddComponent<EnemyRegistry>();
        GameObject configs = new GameObject("EnemyConfig");
        configs.SetActive(false);
        EnemyConfig config = configs.AddComponent<EnemyConfig>();
        config.m_angleConfigs = new[] { new EnemyConfig.AngleConfig { m_name = "" } };
        config.m_followConfigs = new[] { new EnemyConfig.FollowConfig { m_name = "" } };
        config.m_tauntConfigs = new[] { new EnemyConfig.TauntConfig { m_name = "" } };
        configs.SetActive(true);

        s_prefabs = new GameObject("Prefabs");
        s_prefabs.SetActive(false);
        GameObject enemy = Prefab("Skeleton");
        enemy.AddComponent<Animator>();
        enemy.AddComponent<Enemy>();
        enemy.AddComponent<EnemyState>().m_name = "Idle";
        enemy.AddComponent<EnemyState>().m_name = "Death";
        SmartPool pool = Child(PoolsManager.m_instance.transform, EnemyPool, Vector3.zero).AddComponent<SmartPool>();
        pool.m_poolName = EnemyPool;
        pool.m_prefab = enemy;

        GameObject root = new GameObject("SpawnManager");
        root.SetActive(false);
        manager = root.AddComponent<SpawnManager>();
        MissionConfiguration configuration = Child(root.transform, "Mission", Vector3.zero).AddComponent<MissionConfiguration>();
        configuration.m_name = GameData.Instance.missionsData.currentMissionData.m_waveName;
        configuration.OnMissionStart = new UnityEvent();
        configuration.OnMissionEnd = new UnityEvent();
        configuration.missionWaves = new List<SpawnSubWave>();
        return configuration;
    }

    /// <summary>
    /// A prefab: active itself but under an inactive holder, so it never wakes; its copies do.
    /// </summary>
    public static GameObject Prefab(string name)
    {
        return Child(s_prefabs.transform, name, Vector3.zero);
    }

    public static SpawnSubWave Wave(Transform parent, float delay, float delta, int cap, params Vector3[] points)
    {
        SpawnSubWave wave = Child(parent, "Wave", Vector3.zero).AddComponent<SpawnSubWave>();
        wave.m_spawnDelay = delay;
        wave.m_spawnDelta = delta;
        wave.maxActiveEnemyPerWave = cap;
        wave.beforeSpawning = new UnityEvent();
        wave.afterSpawning = new UnityEvent();
        wave.onWaveEnd = new UnityEvent();
        wave.subWaves = new List<SpawnSubWave>();
        wave.m_spawnPoints = Array.ConvertAll(points, p => Point(wave.transform, p, SpawnPoint.HittableType.AnyWeapon));
        return wave;
    }

    public static SpawnPoint Point(Transform parent, Vector3 position, SpawnPoint.HittableType type, string pool = EnemyPool)
    {
        SpawnPoint point = Child(parent, "SpawnPoint", position).AddComponent<SpawnPoint>();
        point.m_enemyPool = pool;
        point.m_hittableType = type;
        return point;
    }

    public static GameObject Child(Transform parent, string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }
}

public class MissionTests
{
    static void Log(UnityEvent e, List<string> log, string what)
    {
        e.AddListener(() => log.Add(what));
    }

    // Job 9: OnMissionStart starts the sub-wave; its points take enemies from the pool (delay 2,
    // delta 1, cap 2: at 2 s and 3 s, the third waits for a death); deaths free slots, the last ends
    // the sub-wave and then the mission; the dead go back to the pool.
    [Fact]
    public void Mission_SpawnsFromPool_DeathsFreeSlots_LastDeathEndsWaveThenMission()
    {
        var log = new List<string>();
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
        Assert.Equal(new Vector3(0, 0, 10), first.transform.position);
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

    // The levels' progress is saved through SyncClient and read back by the next start.
    [Fact]
    public void MissionsProgress_SavedAndReadBackByTheNextStart()
    {
        Host.Reset();
        GameData gameData = GameScene.StartGame();
        gameData.missionsData.currentMissionData = gameData.missionsData.missions[1];
        gameData.IncrementMissionDeath();
        gameData.AddTotalKill(0, 4);
        gameData.SaveData();

        Host.Reset();
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        gameData = GameScene.StartGame();
        Assert.Equal(4, gameData.GetTotalEnemyUnitsKilled(0));
        Assert.Equal(1, gameData.GetMostDeathsInMission(0));
        Assert.Equal(1, gameData.missionsData.levelsProData[0].missionsProData[1].noOfDeaths);
    }

    // A sub-wave never started is never complete, so its parent and the mission wait for it; a
    // point whose pool is missing spawns nothing but is used up, so the sub-wave still ends.
    [Fact]
    public void SubWave_CompleteOnlyOnceStartedWithChildrenDone_MissingPoolUsesUpItsPoint()
    {
        var log = new List<string>();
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
    }

    // Game over (as Hodor or the hero's death requests it) ends the mission once HsGameOver's wait
    // is over: the spawned enemies are deactivated, the hero and the mission clock stop, and no
    // sub-wave spawns any more.
    [Fact]
    public void GameOver_DeactivatesEnemies_StopsHeroAndWaves()
    {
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
