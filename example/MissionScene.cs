using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Stands for a situation's inspector call with a string argument (Enemy.RequestState("...")),
/// which the UnityEvent stand-in cannot carry. Counts its firings.
/// </summary>
public class SituationCall : MonoBehaviour
{
    public string m_state;
    public int m_fired;

    public void Fire()
    {
        m_fired++;
        if (m_state != null) GetComponent<Enemy>().RequestState(m_state);
    }
}

/// <summary>
/// A mission scene as the game's scenes hold it: GameData with one of the shipped missions current,
/// the hero, EnemyRegistry, EnemyConfig, a pool of skeleton sword soldiers (with their hit collider,
/// a Follow state and a situation requesting it from farther than 2 m) under the pools, and
/// SpawnManager with the mission's MissionConfiguration (named as the mission's m_waveName).
/// SpawnManager is returned inactive so the caller adds sub-waves and points, then activates it as
/// loading the scene does.
/// Tests do Host.Reset() first.
/// </summary>
public static class MissionScene
{
    public const string EnemyPool = "Skeleton";
    static GameObject s_prefabs;

    public static MissionConfiguration Build(int mission, out SpawnManager manager)
    {
        GameScene.StartGame(g => g.missionsData.currentMissionData = g.missionsData.missions[mission]);
        HeroScene.BuildHero(new Vector3(0, 0, -20));
        new GameObject("EnemyRegistry").AddComponent<EnemyRegistry>();
        GameObject configs = new GameObject("EnemyConfig");
        configs.SetActive(false);
        EnemyConfig config = configs.AddComponent<EnemyConfig>();
        config.m_angleConfigs = new[] { new EnemyConfig.AngleConfig { m_name = "" } };
        config.m_followConfigs = new[] { new EnemyConfig.FollowConfig { m_name = "", m_followDistance = new Vector2(1.5f, 2f),
            m_dontRetargetIfCloseByDis = 4f, m_updateTargetInterval = 0.5f, m_lookAtSpeed = 5f } };
        config.m_tauntConfigs = new[] { new EnemyConfig.TauntConfig { m_name = "" } };
        configs.SetActive(true);

        s_prefabs = new GameObject("Prefabs");
        s_prefabs.SetActive(false);
        GameObject enemy = Prefab("Skeleton");
        enemy.layer = 14;
        enemy.AddComponent<Animator>();
        enemy.AddComponent<Rigidbody>().useGravity = false;
        Enemy script = enemy.AddComponent<Enemy>();
        script.enemyName = EnemyName.SwordSoldier;
        GameObject hit = Child(enemy.transform, "Hit", Vector3.up);
        hit.layer = 14;
        hit.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        hit.AddComponent<EnemyCollider>().m_enemy = script;
        enemy.AddComponent<EnemyState>().m_name = "Idle";
        enemy.AddComponent<EnemyState>().m_name = "Death";
        enemy.AddComponent<LSFollow>().m_name = "Follow";
        enemy.AddComponent<EnemyActionCondition>().m_situations = new Situation[0];
        Situation(script, "Follow", 1f, new Condition { m_type = Condition.Type.Distance, m_distance = new Vector2(2f, 100f) });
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

    /// <summary>
    /// Adds to the prefab's EnemyActionCondition a situation that requests state (null: nothing)
    /// when its conditions pass, then waits gap seconds.
    /// </summary>
    public static void Situation(Enemy prefab, string state, float gap, params Condition[] conditions)
    {
        SituationCall call = prefab.gameObject.AddComponent<SituationCall>();
        call.m_state = state;
        Situation situation = new Situation { m_gap = new Vector2(gap, gap), m_conditions = conditions, m_actions = new UnityEvent() };
        situation.m_actions.AddListener(call.Fire);
        EnemyActionCondition ai = prefab.GetComponent<EnemyActionCondition>();
        ai.m_situations = ai.m_situations.Append(situation).ToArray();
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
