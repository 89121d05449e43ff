/*
 * BuildHero makes sure GameData and the persistent objects exist, then adds the camera and every
 * hero component. Fields are set while the hero is inactive, so no Awake sees half-set values.
 * Weapons and pivots hang off children made with Child at offsets local to their parent, and the
 * states share one States child. BuildPersistent creates only what is missing, so later calls
 * reuse the HUD and the pools.
 */
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Builds the hero as the game's scenes hold him: Abhimanyu and the weapon manager with the weapon
/// states on one object, the hero states on a child, sword, bow, feet, camera, and the persistent
/// objects he needs (GameData, HudManager with its GameOver state, HudGame, the arrow pool). The
/// inspector values are set while he is inactive, then he is activated. Host.Reset() first.
/// There is no physics solver here, so his body has no gravity.
/// </summary>
public static class HeroScene
{
    public const string ArrowPool = "AbhimanyuArrows";

    public static Abhimanyu BuildHero(Vector3 position)
    {
        // A hero built without a mission still gets GameData and its saved progress.
        if (GameData.Instance == null) GameScene.StartGame();
        BuildPersistent();

        // Three up and six behind the hero, so for MissionScene's (0, 0, -20) the camera is at (0,
        // 3, -26).
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.transform.position = position + new Vector3(0, 3, -6);

        // Layer 9 is the layer ConditionTrigger tests for the player.
        GameObject go = new GameObject("Abhimanyu") { layer = 9, tag = "Player" };
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<Animator>();
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.useGravity = false;
        // Rotation is frozen for the physics, and AsState.OnAnimMove turns the transform from root
        // motion instead.
        body.constraints = RigidbodyConstraints.FreezeRotation;
        // With the default height of 2, the capsule spans from position up to two units.
        go.AddComponent<CapsuleCollider>().center = Vector3.up;

        Abhimanyu hero = go.AddComponent<Abhimanyu>();
        // Must match the name given to the Locomotion state below.
        hero.m_defaultState = "Locomotion";
        hero.m_camera = cam.transform;
        hero.m_IK = go.AddComponent<FullBodyBipedIK>();
        hero.m_inputFactors = new Abhimanyu.InputFactors();
        hero.m_arrows = new Abhimanyu.UseableResource();
        hero.m_dash = new Abhimanyu.UseableResource();
        hero.m_onTakeDamageLow = new UnityEvent();
        hero.m_onTakeDamageMedium = new UnityEvent();
        hero.m_onTakeDamageHigh = new UnityEvent();
        hero.m_meleeAttackSounds = new AudioClip[0];
        hero.m_noTriggerHurtyBefore = 0.5f;

        AbhimanyuWeaponManager weapons = go.AddComponent<AbhimanyuWeaponManager>();
        GameObject sword = Child(go, "Talwar", new Vector3(0, 1, 0.8f));
        BoxCollider blade = sword.AddComponent<BoxCollider>();
        blade.isTrigger = true;
        blade.size = new Vector3(0.2f, 0.2f, 1.2f);
        // Talwar goes on the blade and AwMelee on the hero, and both refer to the same sword.
        weapons.m_hatKeTalwar = sword.AddComponent<Talwar>();
        AwMelee melee = go.AddComponent<AwMelee>();
        melee.m_name = "Melee";
        melee.m_weapon = sword.transform;

        GameObject bow = Child(go, "Bow", new Vector3(0.3f, 1.4f, 0.3f));
        AwBow ranged = go.AddComponent<AwBow>();
        ranged.m_name = "Ranged";
        ranged.m_weapon = bow.transform;
        ranged.m_bowAnimator = bow.AddComponent<Animator>();
        // BowPivot records this zero local position in Awake as the rest position it snaps back
        // to.
        ranged.m_bowPivot = Child(bow, "String", Vector3.zero).AddComponent<BowPivot>();
        ranged.m_arrowPivot = Child(go, "ArrowPivot", new Vector3(0, 1.4f, 0.5f)).transform;
        ranged.m_aimIK = go.AddComponent<AimIK>();
        ranged.m_lookAtIK = go.AddComponent<LookAtIK>();
        // It is not parented, so it stays put in the world; from (0, 0, -20) it sits at (0, 1.4,
        // 50).
        ranged.m_defaultRangedTarget = new GameObject("DefaultRangedTarget").transform;
        ranged.m_defaultRangedTarget.position = position + new Vector3(0, 1.4f, 70);
        ranged.m_target = ranged.m_defaultRangedTarget;
        // Must equal the pool name BuildPersistent gives the arrow SmartPool.
        ranged.m_arrowPool = ArrowPool;
        ranged.m_arrowShootSounds = new AudioClip[1];

        // Only Locomotion allows the bow and starting a sword attack.
        GameObject states = Child(go, "States", Vector3.zero);
        // Locomotion keeps every AsState weapon flag at its default of true.
        State<AsState>(states, "Locomotion");
        AsState attack = State<AsState>(states, "MeleeAttack");
        // Entering this state counts a sword swing in m_swordsUsed.
        attack.m_isMeleeAttackState = true;
        attack.m_canUseRangedWeapon = false;
        // Each of these allows neither the bow nor starting a sword attack.
        foreach (string name in new[] { "PushBack", "PushBack2", "LedgeJump" })
            Busy(State<AsState>(states, name));
        AsDash dash = Busy(State<AsDash>(states, "Dash"));
        dash.m_effects = new ParticleSystem[0];
        dash.m_trails = new PigeonCoopToolkit.Effects.Trails.TrailRenderer_Base[0];
        Busy(State<AsDashJump>(states, "DashJump")).m_effects = new ParticleSystem[0];
        Busy(State<AsDeath>(states, "Death"));
        AsLedgeGrab grab = Busy(State<AsLedgeGrab>(states, "LedgeGrab"));
        grab.m_ledgeGrabPivot = Child(go, "LedgeGrabPivot", new Vector3(0, 2, 0.2f)).transform;
        Busy(State<AsLedgeGetUp>(states, "LedgeGetUp")).m_time = 0.5f;

        AddFoot(go, "FootL", Foot.FootSide.Left, -0.15f);
        AddFoot(go, "FootR", Foot.FootSide.Right, 0.15f);

        // Awake now runs on the hero and its children, with all fields already set.
        go.SetActive(true);
        return hero;
    }

    /// <summary>
    /// HudManager (with its GameOver state), HudGame and the pools, each made only if missing; the
    /// arrow pool is added under the pools when it is not there.
    /// </summary>
    static void BuildPersistent()
    {
        if (HudManager.Instance == null)
        {
            GameObject hud = new GameObject("HudManager");
            // Inactive while the GameOver state is named, for the same reason as the hero.
            hud.SetActive(false);
            hud.AddComponent<HudManager>();
            hud.AddComponent<HsGameOver>().m_name = "GameOver";
            hud.AddComponent<HudGame>();
            hud.SetActive(true);
        }

        if (PoolsManager.m_instance == null)
            new GameObject("Pools").AddComponent<PoolsManager>();
        // An existing arrow pool means an earlier call already built the rest.
        if (PoolsManager.m_instance.GetPool(ArrowPool) != null)
            return;

        GameObject arrow = new GameObject("Arrow");
        // The template stays inactive, so it never runs Update or takes triggers itself.
        arrow.SetActive(false);
        BoxCollider shaft = arrow.AddComponent<BoxCollider>();
        shaft.isTrigger = true;
        shaft.size = new Vector3(0.1f, 0.1f, 0.8f);
        Arrow script = arrow.AddComponent<Arrow>();
        // DespawnNow returns the arrow to the pool with this name.
        script.m_pool = ArrowPool;
        script.m_collider = shaft;

        SmartPool pool = Child(PoolsManager.m_instance.gameObject, ArrowPool, Vector3.zero).AddComponent<SmartPool>();
        pool.m_poolName = ArrowPool;
        pool.m_prefab = arrow;
    }

    static T State<T>(GameObject on, string name) where T : AsState
    {
        // m_name is the key the machine finds the state by.
        T state = on.AddComponent<T>();
        state.m_name = name;
        return state;
    }

    static T Busy<T>(T state) where T : AsState
    {
        // m_canUseMeleeWeapon stays true; only the bow and starting attacks are barred.
        state.m_canUseRangedWeapon = false;
        state.m_canAttackInMelee = false;
        return state;
    }

    static void AddFoot(GameObject hero, string name, Foot.FootSide side, float x)
    {
        // x is the sideways offset, -0.15 for the left foot and 0.15 for the right, and the foot
        // sits 0.05 up.
        GameObject foot = Child(hero, name, new Vector3(x, 0.05f, 0));
        BoxCollider box = foot.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(0.1f, 0.1f, 0.2f);
        foot.AddComponent<Foot>().m_side = side;
    }

    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        // The parent is set first, then the local position, so offsets follow the parent;
        // MissionScene.Child sets the world position instead.
        go.transform.parent = parent.transform;
        go.transform.localPosition = localPosition;
        return go;
    }
}
