/*
 * Drives the hero through a simulated frame loop and checks what it does. Each test builds a hero
 * with Hero, sets the stick and buttons through CnInputManager, and advances time with Host.Frame
 * or Host.Run. It then asserts on state-machine names, health and armour, animator parameters and
 * resource pools. A RequestState call takes effect only after a frame, so a frame is stepped
 * between each request and the assertion that follows it. Heroes built with mission set also bring
 * a SpawnManager, HudManager and GameData, so deaths and kills reach the HUD and the saved
 * statistics.
 */
using System.Collections.Generic;
using BrileRex;
using CnControls;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class HeroTests
{
    // The hero on flat ground (layer 8), settled for a few frames; with mission, in MissionScene's
    // scene (moved to the origin) with SpawnManager running the current mission.
    static Abhimanyu Hero(bool mission = false)
    {
        Host.Reset();
        // Both axes are zeroed before the hero is built, so it starts with no movement input.
        // Tests that set the stick later measure from 0.
        CnInputManager.SetAxis("Horizontal", 0);
        CnInputManager.SetAxis("Vertical", 0);
        Abhimanyu hero;
        if (mission)
        {
            MissionScene.Build(0, out SpawnManager manager);
            manager.gameObject.SetActive(true);
            // In mission mode the scene makes the hero itself, so it is fetched through
            // Abhimanyu.Instance instead of being built.
            hero = Abhimanyu.Instance;
            hero.transform.position = Vector3.zero;
        }
        else
        {
            hero = HeroScene.BuildHero(Vector3.zero);
        }
        // The box is 1 high and centred at y = -0.5, so its top face lies at y = 0, under a hero
        // placed at the origin. Falling and DisFromGround are measured from that face.
        GameObject ground = new GameObject("Ground") { layer = 8 };
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.AddComponent<BoxCollider>().size = new Vector3(50, 1, 50);
        // A tenth of a second lets the hero land and settle, so each test starts in Locomotion on
        // the ground.
        Host.Run(0.1f);
        return hero;
    }

    /// <summary>
    /// This gives the name of the state in effect now. A request made this frame does not show here
    /// until Host.Frame has run.
    /// </summary>
    static string State(StateMachine machine) { return machine.m_currentState.StateName; }

    /// <summary>
    /// One frame after the press lets the button be read and any state it requests be entered, so
    /// the caller can assert right away.
    /// </summary>
    static void Press(string button) { CnInputManager.PressButton(button); Host.Frame(); }

    class Machine : StateMachine
    {
        /// <summary>
        /// This exposes a request made with RequestType.Unoverridable, which the plain one-argument
        /// RequestState used elsewhere does not make.
        /// </summary>
        public void RequestHard(string name) { RequestState(name, RequestType.Unoverridable); }
    }

    // Requests switch in LateUpdate, the last one of the frame winning; m_stateTime restarts.
    [Fact]
    public void StateMachine_SwitchesAtFrameEnd_LastRequestWins()
    {
        Abhimanyu hero = Hero();
        hero.RequestState("PushBack");
        hero.RequestState("PushBack2");
        Assert.Equal("Locomotion", State(hero));
        Host.Frame();
        Assert.Equal("PushBack2", State(hero));
        // PushBack was never entered, so the state left behind is still Locomotion.
        Assert.Equal("Locomotion", hero.m_lastState.StateName);
        Host.Run(0.5f);
        // The time restarted at the switch, so after 0.5 s it reads about 0.5. The range allows
        // for frame steps.
        Assert.InRange(hero.m_stateTime, 0.45f, 0.55f);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void StateMachine_UnoverridableRequestBlocksTheRestOfTheFrame()
    {
        Host.Reset();
        GameObject go = new GameObject("Machine");
        // The object stays inactive while the Machine and both State components are added, and is
        // then activated so they come up together.
        go.SetActive(false);
        Machine machine = go.AddComponent<Machine>();
        foreach (string name in new[] { "A", "B" }) go.AddComponent<State>().m_name = name;
        go.SetActive(true);
        machine.RequestHard("A");
        // This plain request comes in the same frame as the unoverridable one, so it is dropped.
        // Only the next frame's request for B goes through.
        machine.RequestState("B");
        Host.Frame();
        Assert.Equal("A", State(machine));
        machine.RequestState("B");
        Host.Frame();
        Assert.Equal("B", State(machine));
    }

    // Armour soaks its share, health the rest; a fatal hit ends in Death, GameOver, the
    // mission's end and one analytics event.
    [Fact]
    public void Damage_ArmourSoaks_DeathEndsTheMission()
    {
        Abhimanyu hero = Hero(true);
        float reduction = hero.armourProgress.normalDmgReduction;
        hero.TakeDamage(20, 1, WeaponType.Melee);
        // If reduction were 0.25, for example, a hit of 20 would take 5 from armour and 15 from
        // health.
        Assert.Equal(hero.armourMaxHealth - 20 * reduction, hero.armourHealth, 3);
        Assert.Equal(hero.m_maxHealth - 20 * (1 - reduction), hero.m_health, 3);
        Assert.Equal(1, hero.m_meleeHitCount);

        // 10000 is far beyond any health, so this hit is fatal. The frame after it lets Death be
        // entered.
        hero.TakeDamage(10000, 1, WeaponType.Ranged);
        Host.Frame();
        Assert.Equal("Death", State(hero));
        Assert.Equal("GameOver", State(HudManager.Instance));
        Assert.True(hero.m_animator.IsTriggerSet("Dead"));
        Assert.Single(Analytics.Events, e => e.name == "AbhimanyuDeath");
        // Waiting 2.1 s passes the game-over wait, after which the hero is disabled.
        Host.Run(2.1f);
        Assert.False(hero.enabled);
        Assert.Empty(Host.Exceptions);
    }

    // TakeDamage's own example: with 3 armour left, a hit of 20 at 0.25 empties it and costs 17 health.
    [Fact]
    public void Damage_ArmourRunningOutPassesTheRestToHealth()
    {
        Abhimanyu hero = Hero();
        // A reduction of 1 sends the whole of the first hit to armour, leaving health full and
        // armour at 3.
        hero.armourProgress = new ArmourProgress { normalDmgReduction = 1 };
        hero.TakeDamage(hero.armourHealth - 3, 0, WeaponType.Melee);
        Assert.Equal(3, hero.armourHealth, 3);
        Assert.Equal(hero.m_maxHealth, hero.m_health);
        hero.armourProgress.normalDmgReduction = 0.25f;
        // The armour share would be 20 × 0.25 = 5, but only 3 is left. The 2 it cannot soak join
        // the health share of 15, so health loses 17.
        hero.TakeDamage(20, 0, WeaponType.Melee);
        Assert.Equal(0, hero.armourHealth);
        Assert.Equal(hero.m_maxHealth - 17, hero.m_health, 3);
    }

    /// <summary>
    /// 10 still counts as Medium, and anything above it counts as High. Exactly one level event
    /// fires per hit.
    /// </summary>
    [Theory]
    [InlineData(5, "Low")]
    [InlineData(10, "Medium")]
    [InlineData(10.5f, "High")]
    public void Damage_LevelsByRange(float damage, string level)
    {
        Abhimanyu hero = Hero();
        var fired = new List<string>();
        hero.m_onTakeDamageLow.AddListener(() => fired.Add("Low"));
        hero.m_onTakeDamageMedium.AddListener(() => fired.Add("Medium"));
        hero.m_onTakeDamageHigh.AddListener(() => fired.Add("High"));
        hero.TakeDamage(damage, 2, WeaponType.Melee);
        Assert.Equal(new[] { level }, fired);
        Assert.True(hero.m_animator.IsTriggerSet("Hurt"));
        // The second argument of TakeDamage is what ends up in the HurtID parameter.
        Assert.Equal(2, hero.m_animator.GetInteger("HurtID"));
    }

    [Fact]
    public void Death_IsTerminal()
    {
        Abhimanyu hero = Hero(true);
        hero.TakeDamage(10000, 0, WeaponType.Melee);
        Host.Frame();
        // Neither a new request nor a new hit leaves Death, but the hit is still counted, which
        // makes the melee count 2.
        hero.RequestState("Locomotion");
        hero.TakeDamage(10, 0, WeaponType.Melee);
        Host.Frame();
        Assert.Equal("Death", State(hero));
        Assert.Equal(2, hero.m_meleeHitCount);
    }

    // A HurtyTrigger volume on layer 16 hurts at most once per m_noTriggerHurtyBefore (0.5 s).
    [Fact]
    public void Damage_HurtVolumeHitsOncePerInterval()
    {
        Abhimanyu hero = Hero();
        GameObject aoe = new GameObject("Aoe") { layer = 16, tag = "HurtyTrigger" };
        aoe.AddComponent<BoxCollider>().isTrigger = true;
        // One unit above the origin, the trigger overlaps the standing hero.
        aoe.transform.position = Vector3.up;
        aoe.AddComponent<AoeRanged>().damage = 4;
        Host.Run(0.8f);
        // Over 0.8 s at one hit per 0.5 s, hits land at contact and at 0.5 s; the next one would
        // come at 1.0 s. These hits are counted as arrow hits.
        Assert.Equal(2, hero.m_arrowsHitCount);
    }

    // The stick drives the animator, half stick giving half the local vector; FreezeFor
    // zeroes it for a while; the ground below sets Falling and DisFromGround.
    [Fact]
    public void Input_StickFreezeAndGround()
    {
        Abhimanyu hero = Hero();
        CnInputManager.SetAxis("Vertical", 0.5f);
        Host.Frame();
        Animator animator = hero.m_animator;
        Assert.Equal(0.5f, animator.GetFloat("InputMagnitude"), 3);
        // Half stick gives z = 0.5 × m_inputFactors.m_inputDirectionScalar.
        Assert.Equal(0.5f * hero.m_inputFactors.m_inputDirectionScalar, hero.m_transformedInputDirection.z, 3);
        Assert.True(animator.GetFloat("Z") > 0);
        Assert.True(animator.GetBool("MovementInput"));
        Assert.False(animator.GetBool("Falling"));

        hero.FreezeFor(0.3f);
        Host.Frame();
        Assert.Equal(0, animator.GetFloat("InputMagnitude"));
        // After the 0.3 s freeze the held stick reads 0.5 again.
        Host.Run(0.3f);
        Assert.Equal(0.5f, animator.GetFloat("InputMagnitude"), 3);

        // Raised 5 above the ground's top face, so DisFromGround reads 5.
        hero.transform.position = new Vector3(0, 5, 0);
        Host.Frame();
        Assert.True(animator.GetBool("Falling"));
        Assert.Equal(5, animator.GetFloat("DisFromGround"), 3);
    }

    // Melee swings (counted), Ranged draws a pooled arrow and shoots it, Melee puts the bow away.
    [Fact]
    public void Weapons_SwordSwingAndBowShot()
    {
        Abhimanyu hero = Hero();
        Press("Melee");
        Assert.Equal("MeleeAttack", State(hero));
        Assert.Equal(1, hero.m_swordsUsed);
        hero.RequestState("Locomotion");
        Host.Frame();
        // The multiplier is set on the bow before the first shot, so both shots use agility 2.
        Object.FindObjectOfType<AwBow>().m_agilityMultiplier = 2;
        Press("Ranged");
        Assert.Equal("Ranged", State(hero.m_weaponManager));
        Arrow arrow = Object.FindObjectOfType<Arrow>();
        // While drawn, the arrow hangs under ArrowPivot. Once shot it is unparented and flies
        // forward past z = 3.
        Assert.Equal("ArrowPivot", arrow.transform.parent.name);
        Host.Run(0.2f);
        Assert.Equal(1, hero.m_arrowsShot);
        // Each shot takes one cost from the arrow pool. Two shots leave m_maxValue minus 2 × cost.
        Assert.Equal(hero.m_arrows.m_maxValue - hero.m_arrows.cost, hero.m_arrows.m_currentValue, 3);
        Assert.Null(arrow.transform.parent);
        Assert.True(arrow.transform.position.z > 3);
        // At agility 2 the cooldown ends before the arrow is back: the press waits for the arrow.
        Press("Ranged");
        Host.Run(0.1f);
        Assert.Equal(2, hero.m_arrowsShot);
        Assert.Equal(hero.m_arrows.m_maxValue - 2 * hero.m_arrows.cost, hero.m_arrows.m_currentValue, 3);
        Press("Melee");
        Assert.Equal("Melee", State(hero.m_weaponManager));
    }

    // States that forbid a weapon refuse the switch.
    [Theory]
    [InlineData("Dash", false)]
    [InlineData("Locomotion", true)]
    public void Weapons_SwitchRefusedByStateFlags(string heroState, bool switches)
    {
        Abhimanyu hero = Hero();
        // The hero's state is entered first so its flags are in force when the weapon switch is
        // asked for. Dash refuses it; Locomotion allows it.
        hero.RequestState(heroState);
        Host.Frame();
        hero.m_weaponManager.RequestState("Ranged");
        Host.Frame();
        Assert.Equal(switches ? "Ranged" : "Melee", State(hero.m_weaponManager));
    }

    [Fact]
    public void Resource_PoolNeedsAWholeCostAndRefillsAfterItsDelay()
    {
        Abhimanyu hero = Hero();
        Abhimanyu.UseableResource dash = hero.m_dash;
        // Five calls to Consume bring the dash pool down to 0.
        for (int i = 0; i < 5; i++) dash.Consume();
        Assert.Equal(0, dash.m_currentValue);
        Assert.False(dash.canUse);
        // At 0.9 s nothing has come back yet. By 2.0 s the refill has added about effectedRegen,
        // which is still short of a whole cost, so canUse stays false.
        Host.Run(0.9f);
        Assert.Equal(0, dash.m_currentValue);
        Host.Run(1.1f);
        Assert.Equal(dash.effectedRegen, dash.m_currentValue, 0);
        Assert.False(dash.canUse);
    }

    // The equipped Long Bow's 1.5 s delay holds back the refill after each shot.
    [Fact]
    public void Resource_ArrowsRefillAfterTheBowDelay()
    {
        Host.Reset();
        // The bow is equipped before the hero is built, so the hero's arrow pool starts out with
        // this bow's delay.
        GameScene.StartGame().inventorySystem.Equip(EquipmentType.Bow, 1);
        Abhimanyu.UseableResource arrows = HeroScene.BuildHero(Vector3.zero).m_arrows;
        Host.Run(0.1f);
        arrows.Consume();
        // At 1.4 s the pool is still down by one cost. At 1.6 s, past the delay, it has begun to
        // refill.
        Host.Run(1.4f);
        Assert.Equal(arrows.m_maxValue - arrows.cost, arrows.m_currentValue, 3);
        Host.Run(0.2f);
        Assert.True(arrows.m_currentValue > arrows.m_maxValue - arrows.cost);
    }

    // The dash runs along the facing and charges its pool; the dash-jump lands; a ledge met
    // high above the ground is grabbed, and stick forward climbs it.
    [Fact]
    public void Moves_DashDashJumpAndLedge()
    {
        Abhimanyu hero = Hero();
        hero.RequestState("Dash");
        Host.Frame();
        Assert.Equal("Dash", State(hero));
        Host.Run(0.1f);
        // The hero faces +z, so the dash shows as forward velocity along z.
        Assert.True(hero.m_rigidbody.velocity.z > 1);
        Host.Run(0.5f);
        Assert.Equal("Locomotion", State(hero));
        // The dash used one cost from its pool. The whole-number tolerance allows for any refill
        // that has begun.
        Assert.Equal(hero.m_dash.m_maxValue - hero.m_dash.cost, hero.m_dash.m_currentValue, 0);

        hero.RequestState("DashJump");
        Host.Frame();
        Assert.True(hero.m_animator.IsTriggerSet("Jump"));
        Host.Run(0.4f);
        Assert.Equal("Locomotion", State(hero));

        // At y = 10 the hero is far above the ground, so the ledge at y = 11 counts as high enough
        // to grab.
        hero.transform.position = new Vector3(0, 10, 0);
        Host.Frame();
        Ledge(new Vector3(0, 11, 0.5f));
        Host.Run(0.1f);
        Assert.Equal("LedgeGrab", State(hero));
        // While hanging, the body is kinematic. It turns back to physics once the climb returns
        // the hero to Locomotion.
        Assert.True(hero.m_rigidbody.isKinematic);
        CnInputManager.SetAxis("Vertical", 1);
        Host.Run(0.3f);
        Assert.Equal("LedgeGetUp", State(hero));
        Host.Run(0.6f);
        Assert.Equal("Locomotion", State(hero));
        Assert.False(hero.m_rigidbody.isKinematic);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Moves_LedgeNearTheGroundIsNotGrabbed()
    {
        Abhimanyu hero = Hero();
        // At y = 1 the ledge is too close to the ground, and the hero stays in Locomotion.
        Ledge(new Vector3(0, 1, 0.5f));
        Host.Run(0.1f);
        Assert.Equal("Locomotion", State(hero));
    }

    // Jump while hanging gives the body back to physics: gravity moves him again.
    [Fact]
    public void Moves_LedgeJumpFreesTheBody()
    {
        Abhimanyu hero = Hero();
        hero.transform.position = new Vector3(0, 10, 0);
        Host.Frame();
        Ledge(new Vector3(0, 11, 0.5f));
        // 0.4 s gives the hero time to reach the ledge and settle into the grab before Jump is
        // pressed.
        Host.Run(0.4f);
        Press("Jump");
        Assert.Equal("LedgeJump", State(hero));
        // Only rotation stays frozen, so position is free again. Gravity is switched on here, and
        // the fall over 0.2 s shows the body moves.
        Assert.Equal(RigidbodyConstraints.FreezeRotation, hero.m_rigidbody.constraints);
        hero.m_rigidbody.useGravity = true;
        float y = hero.transform.position.y;
        Host.Run(0.2f);
        Assert.True(hero.transform.position.y < y - 0.1f);
    }

    // A ledge trigger: its two children are the edge's ends, the first one's child sets the facing.
    static void Ledge(Vector3 at)
    {
        GameObject ledge = new GameObject("Ledge") { tag = "Ledge" };
        ledge.transform.position = at;
        BoxCollider box = ledge.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // The box is 4 wide along x, covering ends A and B placed one unit either side of the
        // centre.
        box.size = new Vector3(4, 1, 1);
        GameObject a = new GameObject("A"), b = new GameObject("B"), facing = new GameObject("Facing");
        a.transform.parent = ledge.transform;
        b.transform.parent = ledge.transform;
        facing.transform.parent = a.transform;
        a.transform.position = at + Vector3.left;
        b.transform.position = at + Vector3.right;
        // Facing sits one unit forward of A, so the hero hangs facing +z.
        facing.transform.position = at + Vector3.left + Vector3.forward;
    }

    // A sword swing and an arrow damage an enemy of the wave; the kill is counted as ranged.
    // The two hits make a combo of 2, kept as the level's best; a hit taken ends it.
    [Fact]
    public void Hits_SwordAndArrowKillAnEnemy()
    {
        Abhimanyu hero = Hero(true);
        // The combo counter is wired by hand with an animator, a text and no effect thresholds, so
        // its text can be read.
        HudCounter counter = new GameObject("Combo").AddComponent<HudCounter>();
        counter.m_animator = counter.gameObject.AddComponent<Animator>();
        counter.m_text = counter.gameObject.AddComponent<UnityEngine.UI.Text>();
        counter.m_effectsTriggerValue = new int[0];
        // Setting the prefab's health before the spawn makes this enemy start at 30. The sword
        // check below subtracts from that.
        PoolsManager.m_instance.GetPool(MissionScene.EnemyPool).m_prefab.GetComponent<Enemy>().m_maxHealth = 30;
        Enemy enemy = MissionScene.Point(null, new Vector3(0, 0, 10), SpawnPoint.HittableType.AnyWeapon).Spawn();
        // Registering the enemy makes it a target for GetClosestEnemy and the arrow.
        SpawnManager.Instance.RegisterEnemyEx(enemy);
        int level = GameData.Instance.missionsData.currentMissionData.levelNo;
        int killsBefore = GameData.Instance.GetEnemyKilledByRanged(level);

        Press("Melee");
        // After the press the enemy is moved into sword reach at z = 1.5. Later it goes back to z
        // = 10 so that only the arrow reaches it.
        enemy.transform.position = new Vector3(0, 0, 1.5f);
        Host.Frame();
        Assert.Equal(30 - hero.m_weaponManager.m_hatKeTalwar.damage, enemy.m_health, 3);

        enemy.transform.position = new Vector3(0, 0, 10);
        hero.RequestState("Locomotion");
        Host.Frame();
        Press("Ranged");
        Host.Run(0.5f);
        Assert.True(enemy.IsDead());
        Assert.Equal(killsBefore + 1, GameData.Instance.GetEnemyKilledByRanged(level));
        // Once dead, the enemy is no longer offered as a target.
        Assert.Null(SpawnManager.Instance.GetClosestEnemy(SpawnPoint.HittableType.AnyWeapon, hero.transform));
        Assert.Equal("x2", counter.m_text.text);
        Assert.Equal(2, GameData.Instance.GetMaxComboAchieved(level));
        hero.TakeDamage(1, 0, WeaponType.Melee);
        // Any hit taken resets the combo text to x0, while the level's best of 2 stays saved.
        Assert.Equal("x0", counter.m_text.text);
        Assert.Empty(Host.Exceptions);
    }
}
