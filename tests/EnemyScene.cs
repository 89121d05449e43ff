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
/// An enemy scene as a mission scene holds it: the hero at the origin, EnemyRegistry, EnemyConfig,
/// enemy prefabs in pools, and a SpawnManager whose mission "Mission1" starts one sub-wave over
/// spawn points. Prefabs are made inactive, as assets.
/// </summary>
public static class EnemyScene
{
    public static int MissionsEnded;

    public static Abhimanyu Start()
    {
        Host.Reset();
        Abhimanyu hero = HeroScene.BuildHero(Vector3.zero);
        new GameObject("EnemyRegistry").AddComponent<EnemyRegistry>();
        GameObject go = Inactive("EnemyConfig");
        EnemyConfig config = go.AddComponent<EnemyConfig>();
        config.m_angleConfigs = new[] { new EnemyConfig.AngleConfig { m_name = "Front" } };
        config.m_followConfigs = new[] { new EnemyConfig.FollowConfig { m_name = "Near" } };
        config.m_tauntConfigs = new[] { new EnemyConfig.TauntConfig { m_name = "Roar" } };
        go.SetActive(true);
        return hero;
    }

    public static SpawnSubWave Wave(int cap, params SpawnPoint[] points)
    {
        GameObject go = Inactive("SpawnManager");
        go.AddComponent<SpawnManager>();
        GameObject missionGo = Child(go, "Mission1", Vector3.zero);
        MissionConfiguration mission = missionGo.AddComponent<MissionConfiguration>();
        mission.m_name = "Mission1";
        SpawnSubWave wave = missionGo.AddComponent<SpawnSubWave>();
        wave.m_spawnPoints = points;
        wave.maxActiveEnemyPerWave = cap;
        wave.subWaves = new List<SpawnSubWave>();
        wave.beforeSpawning = new UnityEvent();
        wave.afterSpawning = new UnityEvent();
        wave.onWaveEnd = new UnityEvent();
        mission.missionWaves = new List<SpawnSubWave> { wave };
        mission.OnMissionStart = new UnityEvent();
        mission.OnMissionStart.AddListener(wave.Spawn);
        mission.OnMissionEnd = new UnityEvent();
        MissionsEnded = 0;
        mission.OnMissionEnd.AddListener(() => MissionsEnded++);
        go.SetActive(true);
        return wave;
    }

    public static SpawnPoint Point(string pool, Vector3 at, SpawnPoint.HittableType type = SpawnPoint.HittableType.AnyWeapon)
    {
        GameObject go = new GameObject("SpawnPoint");
        go.transform.position = at;
        SpawnPoint point = go.AddComponent<SpawnPoint>();
        point.m_enemyPool = pool;
        point.m_hittableType = type;
        point.m_angleConfigName = "Front";
        point.m_followConfigName = "Near";
        point.m_tauntConfigName = "Roar";
        return point;
    }

    public static string Pool(Component prefab)
    {
        SmartPool pool = Child(PoolsManager.m_instance.gameObject, prefab.name, Vector3.zero).AddComponent<SmartPool>();
        pool.m_poolName = prefab.name;
        pool.m_prefab = prefab.gameObject;
        return prefab.name;
    }

    /// <summary>
    /// Body, hit collider, the states Idle, Attack (LSAttack) and Death, and an action condition.
    /// </summary>
    public static T Prefab<T>(string name) where T : Enemy
    {
        GameObject go = Inactive(name);
        go.layer = 14;
        go.AddComponent<Animator>();
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        T enemy = go.AddComponent<T>();
        enemy.m_damageConfig = new EnemyConfig.DamageConfig { m_damage = 10f };
        GameObject hit = Child(go, "Hit", Vector3.up);
        hit.layer = 14;
        hit.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
        hit.AddComponent<EnemyCollider>().m_enemy = enemy;
        State<EnemyState>(enemy, "Idle");
        State<LSAttack>(enemy, "Attack");
        State<EnemyState>(enemy, "Death");
        go.AddComponent<EnemyActionCondition>().m_situations = new Situation[0];
        return enemy;
    }

    public static S State<S>(Enemy enemy, string name) where S : EnemyState
    {
        S state = Child(enemy.gameObject, name, Vector3.zero).AddComponent<S>();
        state.m_name = name;
        return state;
    }

    public static void Situation(Enemy prefab, string state, float gap, params Condition[] conditions)
    {
        SituationCall call = prefab.gameObject.AddComponent<SituationCall>();
        call.m_state = state;
        Situation situation = new Situation { m_gap = new Vector2(gap, gap), m_conditions = conditions, m_actions = new UnityEvent() };
        situation.m_actions.AddListener(call.Fire);
        EnemyActionCondition ai = prefab.GetComponent<EnemyActionCondition>();
        ai.m_situations = ai.m_situations.Append(situation).ToArray();
    }

    public static void Weapon<W>(Enemy prefab) where W : EnemyWeapon
    {
        GameObject go = Child(prefab.gameObject, "Weapon", new Vector3(0f, 1f, 1f));
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.enabled = false;
        box.size = new Vector3(0.4f, 0.4f, 1.2f);
        W weapon = go.AddComponent<W>();
        typeof(W).GetField("m_collider").SetValue(weapon, box);
        prefab.m_enemyWeapon.Add(weapon);
    }

    /// <summary>
    /// A pooled projectile that aims 1 unit above its target's feet; returns the pool's name.
    /// </summary>
    public static string Ammo<A>(string name) where A : EnemyWeaponRangedAmmo
    {
        GameObject go = Inactive(name);
        A ammo = go.AddComponent<A>();
        ammo.m_rigidbody = go.AddComponent<Rigidbody>();
        SphereCollider ball = go.AddComponent<SphereCollider>();
        ball.radius = 0.25f;
        ammo.m_collider = ball;
        ammo.targetHeight = 1f;
        ammo.m_onArm = new UnityEvent();
        ammo.m_onFire = new UnityEvent();
        ammo.m_onCollide = new UnityEvent();
        ammo.m_onDistroy = new UnityEvent();
        return Pool(ammo);
    }

    /// <summary>
    /// The animator state that calls the enemy's attack events at these normalized times.
    /// </summary>
    public static void Swing(Enemy enemy, float start, float end)
    {
        enemy.m_animator.AddBehaviour(new EnemyAttackAnimation { m_attackStart = start, m_attackEnd = end, m_hurtID = 2 });
        enemy.m_animator.EnterState("Swing", 1f);
    }

    public static Talwar Sword(float damage)
    {
        Talwar sword = Abhimanyu.Instance.GetComponentInChildren<Talwar>();
        sword.damage = damage;
        return sword;
    }

    /// <summary>
    /// Health and armour the hero has lost.
    /// </summary>
    public static float Hurt(Abhimanyu hero)
    {
        return hero.m_maxHealth - hero.m_health + hero.armourMaxHealth - hero.armourHealth;
    }

    public static GameObject Inactive(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = localPosition;
        return go;
    }
}
