/*
 * Tests enemy behaviour from end to end, using EnemyScene's builders. Each test calls
 * EnemyScene.Start first, which resets the host and rebuilds the mission scene. It then finishes
 * an inactive prefab with its states, situations and weapons before pooling it and handing a spawn
 * point to a sub-wave. Time is advanced with Host.Frame or Host.Run. The tests check state names,
 * SituationCall counters, health, hit counts and the EnemyRegistry weights. Several tests end by
 * asserting Host.Exceptions is empty, so an exception thrown during a frame fails the test even
 * when every other check passes.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Enemies: spawned by a sub-wave from a pool, fighting through their situations, the
/// animator's attack events and their weapons, dying out of the wave into the statistics.
/// </summary>
public class EnemyTests
{
    /// <summary>
    /// Builds a condition from one range.
    /// </summary>
    static Condition Cond(Condition.Type type, float x, float y)
    {
        // The same pair fills both m_distance and m_healthRatio, so this one helper builds the
        // Distance and the Health conditions used below.
        return new Condition { m_type = type, m_distance = new Vector2(x, y), m_healthRatio = new Vector2(x, y) };
    }

    [Fact]
    public void WaveEnemyWalksInStrikesTwiceAndItsDeathFreesTheWave()
    {
        Abhimanyu hero = EnemyScene.Start();
        // Setting the level on the prefab, before pooling, gives it to the spawned copy, whose HUD
        // later shows "5".
        Enemy prefab = EnemyScene.Prefab<Enemy>("Soldier");
        prefab.currentEnemyLvl = 5;
        EnemyScene.State<LSFollow>(prefab, "Follow");
        // The Attack situation (priority 2, 0 to 2 m) and the Follow situation (priority 1, 2 to
        // 100 m) split the distance range at 2 m.
        MissionScene.Situation(prefab, "Attack", 2f, Cond(Condition.Type.Distance, 0f, 2f));
        MissionScene.Situation(prefab, "Follow", 1f, Cond(Condition.Type.Distance, 2f, 100f));
        // Thresholds 0.3 to 0.6 apply to whatever state the loop below enters as "Swing".
        prefab.GetComponent<Animator>().AddBehaviour(new EnemyAttackAnimation { m_attackStart = 0.3f, m_attackEnd = 0.6f });
        EnemyScene.Weapon<EnemyMeleeWeapon>(prefab);
        GameObject hud = EnemyScene.Child(prefab.gameObject, "HUD", new Vector3(0f, 2.5f, 0f));
        prefab.m_healthHUD = hud.AddComponent<EnemyHealthHUD>();
        // The HUD's bars and level text are non-public instance fields, so they are set by
        // reflection, each on its own child object.
        foreach (string field in new[] { "healthBar", "armourBar" })
            typeof(EnemyHealthHUD).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(prefab.m_healthHUD, EnemyScene.Child(hud, field, Vector3.zero).AddComponent<Slider>());
        typeof(EnemyHealthHUD).GetField("enemyLvl", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(prefab.m_healthHUD, hud.AddComponent<Text>());
        // The pool is named after the prefab, here "Soldier", and that name is passed to the spawn
        // point.
        string pool = EnemyScene.Pool(prefab);
        SpawnSubWave wave = EnemyScene.Wave(1, EnemyScene.Point(pool, new Vector3(0f, 0f, 10f)));
        GameData data = GameData.Instance;
        // Baselines, so the later checks count only this test's kill.
        int kills = data.GetTotalEnemyUnitsKilled(0), byMelee = data.GetEnemyKilledByMelee(0);
        EnemyRegistry registry = EnemyRegistry.Instance;

        // The soldier spawns 10 m away, inside Follow's 2 to 100 m range, and already holds one
        // unit of engagement weight on the player.
        Host.Run(0.2f);
        Enemy enemy = Assert.Single(wave.m_enemySpawned);
        Assert.Equal("Follow", enemy.m_currentState.StateName);
        Assert.Equal(1, registry.curEngWeightOnPlayer);
        Assert.True(enemy.m_healthHUD.gameObject.activeSelf);
        Assert.Equal("5", enemy.m_healthHUD.GetComponent<Text>().text);

        // The animator swings at each entry of the attack state. The soldier stops 1.5 to 2 m off (the
        // scene's follow config), strikes, leaves the attack and strikes again 2 s later; level 5 counts
        // as 2 whole steps of 2: the damage 10 scales by 1.4.
        for (int i = 0; i < 380; i++)
        {
            // Captured before the frame, so Swing is entered only on the change into Attack and
            // not on every frame spent in it.
            string was = enemy.m_currentState.StateName;
            Host.Frame();
            if (was != "Attack" && enemy.m_currentState.StateName == "Attack") enemy.m_animator.EnterState("Swing");
        }
        Assert.Equal(2, hero.m_meleeHitCount);
        // Two strikes of 14 (10 × 1.4) each make 28 lost across health and armour.
        Assert.Equal(28f, EnemyScene.Hurt(hero), 3);
        // Once out of the attack the enemy holds no attack weight on the player.
        Assert.Equal(0, registry.curAttackWeightOnPlayer);

        // The hero's sword lands the killing blow, which is why the kill is also counted as a
        // melee kill.
        enemy.TakeDamage(EnemyScene.Sword(150f), enemy.m_transform.position, Vector3.forward);
        Assert.True(enemy.IsDead());
        // Removal from the wave, the hidden HUD and the statistics are all checked before any
        // frame runs, while the switch to the Death state shows only after the next frame.
        Assert.Empty(wave.m_enemySpawned);
        Assert.False(enemy.m_healthHUD.gameObject.activeSelf);
        Assert.Equal(kills + 1, data.GetTotalEnemyUnitsKilled(0));
        Assert.Equal(byMelee + 1, data.GetEnemyKilledByMelee(0));
        Host.Frame();
        Assert.Equal("Death", enemy.m_currentState.StateName);
        Assert.Equal(0, registry.curAttackWeightOnPlayer);
        Assert.Equal(0, registry.curEngWeightOnPlayer);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void SituationsFireByPriorityWithGapsCountsAndRoomToAttack()
    {
        Abhimanyu hero = EnemyScene.Start();
        GameObject zone = new GameObject("Zone");
        zone.transform.position = new Vector3(10f, 1f, 0f);
        zone.AddComponent<BoxCollider>().isTrigger = true;
        ConditionTrigger trigger = zone.AddComponent<ConditionTrigger>();
        Enemy prefab = EnemyScene.Prefab<Enemy>("Soldier");
        // The three SituationCall components come back in the order added here: trigger, health,
        // count.
        MissionScene.Situation(prefab, null, 0f, new Condition { m_type = Condition.Type.Trigger, m_conditionTrigger = trigger });
        MissionScene.Situation(prefab, null, 0f, Cond(Condition.Type.Health, 0f, 0.5f));
        // Priority 1 with m_count 2: this one fires at most twice in all.
        MissionScene.Situation(prefab, null, 1f, new Condition { m_type = Condition.Type.Count, m_count = 2 });
        SpawnSubWave wave = EnemyScene.Wave(1, EnemyScene.Point(EnemyScene.Pool(prefab), new Vector3(0f, 0f, 5f)));

        // At full health with the hero outside the zone, only the counted one fires: twice, 1 s apart.
        Host.Run(3f);
        Enemy enemy = wave.m_enemySpawned[0];
        SituationCall[] calls = enemy.GetComponents<SituationCall>();
        // Over 3 s the counted situation fires twice, once per second, and then stops at its
        // count.
        Assert.Equal(new[] { 0, 0, 2 }, calls.Select(c => c.m_fired));

        // A 60 blow brings the health ratio to 0.4, inside the Health condition's 0 to 0.5.
        enemy.TakeDamage(EnemyScene.Sword(60f), Vector3.zero, Vector3.forward);
        Host.Run(10 / 60f);
        // With no gap the health situation fires on each of the 10 frames, and the count one stays
        // capped at 2.
        Assert.Equal(new[] { 0, 10, 2 }, calls.Select(c => c.m_fired));

        hero.m_transform.position = new Vector3(10f, 0f, 0f);
        // One frame for the trigger to register the hero before counting.
        Host.Frame();
        int[] before = calls.Select(c => c.m_fired).ToArray();
        Host.Run(10 / 60f);
        // Trigger and health both match and both have priority 0. Only the trigger one, added
        // first, gains the 10 frames, and health stays still.
        Assert.Equal(new[] { before[0] + 10, before[1], 2 }, calls.Select(c => c.m_fired));

        // With no room to attack the player the first match is refused and nothing else is tried.
        EnemyRegistry.Instance.maxAttackWeightOnPlayer = 0;
        before = calls.Select(c => c.m_fired).ToArray();
        Host.Run(10 / 60f);
        // No counter moves at all, not even the lower matches.
        Assert.Equal(before, calls.Select(c => c.m_fired));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EngagementWaitsForRoomOnThePlayerUntilADeathFreesIt()
    {
        EnemyScene.Start();
        EnemyRegistry registry = EnemyRegistry.Instance;
        // Room for one engaged enemy only.
        registry.maxEngWeightOnPlayer = 1;
        Enemy prefab = EnemyScene.Prefab<Enemy>("Soldier");
        // No state name and no conditions, so the situation fires whenever the enemy may engage.
        MissionScene.Situation(prefab, null, 0f);
        string pool = EnemyScene.Pool(prefab);
        SpawnSubWave wave = EnemyScene.Wave(2, EnemyScene.Point(pool, new Vector3(2f, 0f, 5f)), EnemyScene.Point(pool, new Vector3(-2f, 0f, 5f)));

        Host.Run(1.5f);
        Enemy first = wave.m_enemySpawned[0], second = wave.m_enemySpawned[1];
        Assert.Equal(Engagement.Player, first.engagement);
        Assert.Equal(Engagement.None, second.engagement);
        // The second enemy is spawned but waits without firing any situation.
        Assert.Equal(0, second.GetComponent<SituationCall>().m_fired);

        first.ForceKill();
        // ForceKill frees the first enemy's weight, and within 0.1 s the waiting enemy takes it.
        // The total comes back to 1, not 2.
        Host.Run(0.1f);
        Assert.Equal(Engagement.Player, second.engagement);
        Assert.True(second.GetComponent<SituationCall>().m_fired > 0);
        Assert.Equal(1, registry.curEngWeightOnPlayer);
    }

    [Theory]
    [InlineData(0.2f, false)]
    [InlineData(0.45f, true)]   // started but left before the end: the exit ends it
    [InlineData(0.8f, false)]
    public void AttackAnimationArmsTheWeaponBetweenItsThresholds(float exitAt, bool armed)
    {
        EnemyScene.Start();
        Enemy prefab = EnemyScene.Prefab<Enemy>("Soldier");
        EnemyScene.Weapon<EnemyMeleeWeapon>(prefab);
        SpawnSubWave wave = EnemyScene.Wave(1, EnemyScene.Point(EnemyScene.Pool(prefab), new Vector3(0f, 0f, 10f)));
        Host.Run(0.1f);
        Enemy enemy = wave.m_enemySpawned[0];

        // The swing also slows the animator between its thresholds; each exit leaves it at speed 1.
        EnemyScene.Swing(enemy, 0.3f, 0.6f, 0.8f);
        // exitAt falls before the 0.3 start, between 0.3 and 0.6, or after the 0.6 end, and only
        // the middle case leaves the blade armed.
        Host.Run(exitAt);
        Collider blade = enemy.GetComponentInChildren<EnemyMeleeWeapon>().m_collider;
        Assert.Equal(armed, blade.enabled);
        enemy.m_animator.ExitState();
        // Exiting always disarms, whatever the blade's state beforehand.
        Assert.False(blade.enabled);
        // The 0.8 slow-down no longer applies after the exit.
        Assert.Equal(1f, enemy.m_animator.speed);
    }

    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 2)]
    public void MeleeHitsOncePerSwingWhileStompHitsOnEveryEntry(bool stomp, int hits)
    {
        Abhimanyu hero = EnemyScene.Start();
        Enemy prefab = EnemyScene.Prefab<Enemy>("Soldier");
        if (stomp) EnemyScene.Weapon<EnemyMeleeStomp>(prefab);
        else EnemyScene.Weapon<EnemyMeleeWeapon>(prefab);
        // The enemy spawns 2 m away, so the hero starts inside the weapon's reach.
        SpawnSubWave wave = EnemyScene.Wave(1, EnemyScene.Point(EnemyScene.Pool(prefab), new Vector3(0f, 0f, 2f)));
        Host.Run(0.1f);

        EnemyScene.Swing(wave.m_enemySpawned[0], 0.1f, 0.9f);
        Host.Run(0.3f);
        // The hero steps out of reach for 0.2 s mid-swing and then returns while the swing is
        // still armed. A stomp counts the return as a second hit, and a plain melee weapon does
        // not.
        hero.m_transform.position = new Vector3(5f, 0f, 0f);
        Host.Run(0.2f);
        hero.m_transform.position = Vector3.zero;
        Host.Run(0.3f);
        Assert.Equal(hits, hero.m_meleeHitCount);
    }

    [Fact]
    public void RangedAmmoCarriesLevelAndScalerDamageToTheHero()
    {
        Abhimanyu hero = EnemyScene.Start();
        string ammo = EnemyScene.Ammo<EnemyWeaponRangedAmmo>("Bolt");
        // Set on the pool's prefab, so the projectile drawn from the pool carries the scaler.
        PoolsManager.m_instance.GetPool(ammo).m_prefab.GetComponent<EnemyWeaponRangedAmmo>().damageScaler = 2f;
        Enemy prefab = EnemyScene.Prefab<Enemy>("Archer");
        prefab.currentEnemyLvl = 5;
        GameObject bow = EnemyScene.Child(prefab.gameObject, "Bow", new Vector3(0f, 1.5f, 1f));
        EnemyWeaponRanged ranged = bow.AddComponent<EnemyWeaponRanged>();
        ranged.m_ammoSpawnAt = bow.transform;
        ranged.m_pool = ammo;
        prefab.m_enemyWeapon.Add(ranged);
        // The archer stands 4 m away, and Ammo's targetHeight aims the bolt 1 unit above the
        // hero's feet.
        SpawnSubWave wave = EnemyScene.Wave(1, EnemyScene.Point(EnemyScene.Pool(prefab), new Vector3(0f, 0f, 4f)));
        Host.Run(0.1f);

        EnemyScene.Swing(wave.m_enemySpawned[0], 0.1f, 0.5f);
        // Enough time for the swing to fire and the bolt to fly the 4 m.
        Host.Run(1.5f);
        // 10 x 1.4 for level 5 (2 whole steps), x 1.5 rangeDamageScaler, x 2 damageScaler.
        Assert.Equal(1, hero.m_arrowsHitCount);
        Assert.Equal(42f, EnemyScene.Hurt(hero), 3);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(SupportType.HEAL)]
    [InlineData(SupportType.REVIVE)]
    public void SupportHealsTheMostDamagedComradeOrRevivesASkeleton(SupportType type)
    {
        EnemyScene.Start();
        // Plain soldiers pooled as "Soldier" play the comrades and the revived skeleton.
        string skeletons = EnemyScene.Pool(EnemyScene.Prefab<Enemy>("Soldier"));
        EnemySupport shaman = EnemyScene.Prefab<EnemySupport>("Shaman");
        shaman.supportType = type;
        shaman.supportHealth = 40f;
        GameObject staff = EnemyScene.Child(shaman.gameObject, "Staff", new Vector3(0f, 1.5f, 1.5f));
        shaman.m_supportWeapon = staff.AddComponent<EnemyWeaponSupportRanged>();
        shaman.m_supportWeapon.m_ammoSpawnAt = staff.transform;
        shaman.m_supportWeapon.m_pool = EnemyScene.Ammo<EnemySupportRangedAmmo>("Blessing");
        // The remains lie on the enemy layer 14, and their SkeletonSpawn points at a spawn point
        // on their own position.
        GameObject remains = new GameObject("Remains") { layer = 14 };
        remains.transform.position = new Vector3(-3f, 0f, 6f);
        remains.AddComponent<BoxCollider>().center = new Vector3(0f, 0.5f, 0f);
        remains.AddComponent<SkeletonSpawn>().m_spawnPoint = EnemyScene.Point(skeletons, remains.transform.position);
        SpawnSubWave wave = EnemyScene.Wave(3, EnemyScene.Point(EnemyScene.Pool(shaman), new Vector3(0f, 0f, 6f)),
            EnemyScene.Point(skeletons, new Vector3(3f, 0f, 6f)), EnemyScene.Point(skeletons, new Vector3(6f, 0f, 6f)));
        // 2.1 s lets all three wave members spawn, healer first.
        Host.Run(2.1f);
        Enemy healer = wave.m_enemySpawned[0], low = wave.m_enemySpawned[1], high = wave.m_enemySpawned[2];
        // low drops to 50 and high to 70, so low is the most damaged.
        low.TakeDamage(EnemyScene.Sword(50f), Vector3.zero, Vector3.forward);
        high.TakeDamage(EnemyScene.Sword(30f), Vector3.zero, Vector3.forward);

        EnemyScene.Swing(healer, 0.1f, 0.5f);
        Host.Run(1.5f);
        if (type == SupportType.HEAL)
        {
            // 40 x 1.5 rangeDamageScaler heals 60, capped at full.
            Assert.Equal(100f, low.m_health);
            Assert.Equal(70f, high.m_health);
        }
        else
        {
            Assert.False(remains.activeSelf);
            Assert.Empty(EnemyRegistry.Instance.skeletonsSpawnPoint);
            // The revived skeleton is the fourth active enemy, at the remains' x of -3. Healing is
            // not also done, as low stays at 50.
            Enemy revived = EnemyRegistry.Instance.activeEnemy[3];
            Assert.Equal(-3f, revived.m_transform.position.x, 3);
            Assert.Equal(50f, low.m_health);
        }
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(SpawnPoint.HittableType.AnyWeapon, false, 80f, 0f)]
    [InlineData(SpawnPoint.HittableType.OnlyArrow, false, 100f, 1f)]
    [InlineData(SpawnPoint.HittableType.OnlyArrow, true, 80f, 0f)]
    [InlineData(SpawnPoint.HittableType.OnlySword, true, 100f, 1f)]
    [InlineData(SpawnPoint.HittableType.DontHit, false, 100f, 1f)]
    public void HitsFollowTheHittableTypeAndArmourTakesThemFirst(SpawnPoint.HittableType type, bool arrow, float health, float armour)
    {
        EnemyScene.Start();
        Enemy prefab = EnemyScene.Prefab<Enemy>("Knight");
        prefab.isArmour = true;
        prefab.m_maxArmour = 30f;
        // The hittable type is set on the spawn point, so the spawned knight takes it from there.
        SpawnSubWave wave = EnemyScene.Wave(1, EnemyScene.Point(EnemyScene.Pool(prefab), new Vector3(0f, 0f, 5f), type));
        Host.Run(0.1f);
        Enemy enemy = wave.m_enemySpawned[0];

        // Both weapons are set to 50 so that only the hittable type and the weapon's kind change
        // the result.
        AbhimanyuWeaponBase weapon = arrow
            ? PoolsManager.m_instance.GetPool(HeroScene.ArrowPool).SpawnItem().GetComponent<Arrow>()
            : (AbhimanyuWeaponBase)EnemyScene.Sword(50f);
        weapon.damage = 50f;
        enemy.TakeDamage(weapon, Vector3.zero, Vector3.forward);
        // When the hit lands, the 30 armour absorbs first and the remaining 20 reaches health: 100
        // becomes 80 and the armour ratio 0.
        Assert.Equal(health, enemy.m_health);
        Assert.Equal(armour, enemy.m_armourRatio);
        // The damage statistic records the full 50, armour included, and one landed hit counts as
        // a combo of 1.
        Assert.Equal(health < 100f ? 50 : 0, GameData.Instance.GetTotalDamage(0));
        Assert.Equal(health < 100f ? 1 : 0, GameData.Instance.GetMaxComboAchieved(0));
    }

    [Fact]
    public void ArrowPassesADeadEnemyToTheLivingOneBehindAndTheRevivedIsHittableAgain()
    {
        EnemyScene.Start();
        string pool = EnemyScene.Pool(EnemyScene.Prefab<Enemy>("Soldier"));
        // The dead enemy stands at z 5, directly in line between the arrow's start and the living
        // one at z 10.
        SpawnPoint near = EnemyScene.Point(pool, new Vector3(0f, 0f, 5f));
        SpawnSubWave wave = EnemyScene.Wave(2, near, EnemyScene.Point(pool, new Vector3(0f, 0f, 10f)));
        Host.Run(1.1f);
        Enemy dead = wave.m_enemySpawned[0], behind = wave.m_enemySpawned[1];
        dead.ForceKill();

        Arrow arrow = PoolsManager.m_instance.GetPool(HeroScene.ArrowPool).SpawnItem().GetComponent<Arrow>();
        arrow.transform.position = Vector3.up;
        arrow.Reset();
        // Aimed at the living enemy's hit collider, so the arrow must pass through the dead one to
        // hurt it.
        arrow.Shoot(behind.m_hitCollider.transform, false);
        Host.Run(0.5f);
        Assert.True(behind.m_healthRatio < 1f);
        Host.Run(3f);
        // After 3 s the near point's next spawn reuses the same pooled instance, and its hit
        // collider is enabled again.
        Assert.Same(dead, near.Spawn());
        Assert.True(dead.m_hitCollider.enabled);
    }

    [Fact]
    public void CrowdSkeletonShieldsWhileThePlayerIsNearAndFidgetsOtherwise()
    {
        Abhimanyu hero = EnemyScene.Start();
        GameObject go = EnemyScene.Inactive("Crowd");
        go.transform.position = new Vector3(0f, 1f, 8f);
        Animator animator = go.AddComponent<Animator>();
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(2f, 2f, 2f);
        // Both ends of the range are 1, so the delay is fixed and the timings below are
        // repeatable.
        go.AddComponent<CrowdSkeleton>().LimbAdjustDelayRange = new Vector2(1f, 1f);
        go.SetActive(true);

        Host.Run(1.5f);
        // Away from the player the skeleton fidgets, in state 2 or 3.
        Assert.InRange(animator.GetInteger("CharState"), 2, 3);
        // The hero now stands inside the 2 m trigger box centred on the skeleton.
        hero.m_transform.position = new Vector3(0f, 0f, 8f);
        Host.Run(0.1f);
        Assert.Equal(1, animator.GetInteger("CharState"));
        hero.m_transform.position = Vector3.zero;
        Host.Run(2f);
        // After the hero leaves, the shield state 1 holds for 2 s and changes by 2.5 s.
        Assert.Equal(1, animator.GetInteger("CharState"));
        Host.Run(0.5f);
        Assert.NotEqual(1, animator.GetInteger("CharState"));
    }
}
