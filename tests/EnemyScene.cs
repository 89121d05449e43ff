using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// An enemy scene: MissionScene's mission scene with the hero moved to the origin; Wave adds one
/// sub-wave that the mission starts, over the given spawn points, and activates SpawnManager.
/// Enemy prefabs are made inactive, as assets, so boss tests can also activate one in place; their
/// pools take the prefabs' names, and MissionScene already holds a "Skeleton" pool.
/// </summary>
public static class EnemyScene
{
    static SpawnManager s_manager;
    static MissionConfiguration s_mission;

    public static Abhimanyu Start()
    {
        Host.Reset();
        s_mission = MissionScene.Build(0, out s_manager);
        Abhimanyu hero = Abhimanyu.Instance;
        hero.transform.position = Vector3.zero;
        return hero;
    }

    public static SpawnSubWave Wave(int cap, params SpawnPoint[] points)
    {
        SpawnSubWave wave = MissionScene.Wave(s_mission.transform, 0f, 1f, cap);
        wave.m_spawnPoints = points;
        s_mission.missionWaves.Add(wave);
        s_mission.OnMissionStart.AddListener(wave.Spawn);
        s_manager.gameObject.SetActive(true);
        return wave;
    }

    public static SpawnPoint Point(string pool, Vector3 at, SpawnPoint.HittableType type = SpawnPoint.HittableType.AnyWeapon)
    {
        return MissionScene.Point(null, at, type, pool);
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
    public static void Swing(Enemy enemy, float start, float end, float speedBy = 1f)
    {
        enemy.m_animator.AddBehaviour(new EnemyAttackAnimation { m_attackStart = start, m_attackEnd = end, m_hurtID = 2, m_affectAnimSpeedStart = start, m_affectAnimSpeedEnd = end, m_affectAnimSpeedBy = speedBy });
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
