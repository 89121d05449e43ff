/*
 * Drives boss and trap behaviours through the EnemyScene helpers and Host.Run. Each test fills in
 * the inspector fields a boss scene would hold, activates the objects, and then requests a state
 * or calls the behaviour's entry method. It then checks positions, animator triggers, damage and
 * hit counts on the hero, raised events, and Host.Exceptions. Flat measures distance along the
 * ground, and Totem builds an inactive, configured totem for the totem test.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

/// <summary>
/// Bosses: Drona's chakravyuh, laser, fire traps and giant hand, Karna's rain of fire and
/// fire circle, and the totems, each built as its boss scene holds it, with the hero at the origin.
/// </summary>
public class BossTests
{
    /// <summary>
    /// Drops the height difference, so pivot or obelisk height does not count. For example, (3, 2,
    /// 10) against a centre at (0, 0, 10) gives 3.
    /// </summary>
    static float Flat(Transform a, Transform b)
    {
        Vector3 d = a.position - b.position;
        d.y = 0f;
        return d.magnitude;
    }

    [Fact]
    public void ChakravyuhRespreadsItsArchersAndBreaksWithTheLast()
    {
        EnemyScene.Start();
        EnemyScene.Wave(1);
        Enemy archer = EnemyScene.Prefab<Enemy>("Archer");
        // The archer prefab gets a GoTo state. After a respread, each surviving archer is expected
        // to stand at its m_goToPoint in Idle.
        EnemyScene.State<LSGoTo>(archer, "GoTo");
        Enemy mud = EnemyScene.Prefab<Enemy>("MudSoldier");
        mud.m_defaultState = "Move";
        // The chakravyuh finds the mover on the soldier's root.
        LSMudSoldierMover mover = mud.gameObject.AddComponent<LSMudSoldierMover>();
        mover.m_name = "Move";
        mover.m_waitTime = mover.m_moveTime = mover.m_moveBy = 1f;
        GameObject go = EnemyScene.Inactive("Chakravyuh");
        DronaWalaChakaryvu chakravyuh = go.AddComponent<DronaWalaChakaryvu>();
        Transform center = EnemyScene.Child(go, "Center", new Vector3(0f, 0f, 10f)).transform;
        chakravyuh.m_centerPivot = center;
        chakravyuh.m_msPivot = EnemyScene.Child(go, "MudPivot", center.position).transform;
        chakravyuh.m_archerPrefab = archer.gameObject;
        // Six archers 5 units from the centre with a gap of 10, and six soldiers 3 units out. Six
        // soldiers at a 60-degree gap cover the full circle.
        chakravyuh.m_noOfArchers = 6;
        chakravyuh.m_distanceFromCenter = 5f;
        chakravyuh.m_gapBetweenArchers = 10f;
        chakravyuh.m_mudSoldierPrefab = mud.gameObject;
        chakravyuh.m_noOfMudSoldiers = 6;
        chakravyuh.m_distanceFromCenterMS = 3f;
        chakravyuh.m_gapBetweenMS = 60f;
        chakravyuh.m_mudSoldiers = new List<Enemy>();
        chakravyuh.m_onStartActions = new UnityEvent();
        chakravyuh.m_onChakravyuhaBreakActions = new UnityEvent();
        chakravyuh.m_onAllMudSoldiersDestroyed = new UnityEvent();
        int breaks = 0;
        chakravyuh.m_onChakravyuhaBreakActions.AddListener(() => breaks++);
        go.SetActive(true);

        chakravyuh.Play();
        Host.Run(0.5f);
        Assert.All(chakravyuh.m_archers, a => Assert.Equal(5f, Flat(a.transform, center), 3));
        // Soldier 0 is half way through its lunge while soldier 1 still waits its staggered second.
        List<Enemy> soldiers = new List<Enemy>(chakravyuh.m_mudSoldiers);
        Assert.InRange(Flat(soldiers[0].transform, center), 3.9f, 4.01f);
        Assert.Equal(3f, Flat(soldiers[1].transform, center), 3);

        // Killing one archer with a 100-damage sword leaves five. After 3 s, each of them is
        // expected within 0.21 of its new go-to point.
        chakravyuh.m_archers[0].TakeDamage(EnemyScene.Sword(100f), Vector3.zero, Vector3.forward);
        Host.Run(3f);
        Assert.Equal(5, chakravyuh.m_archers.Count);
        Assert.All(chakravyuh.m_archers, a =>
        {
            Assert.InRange((a.m_goToPoint - a.transform.position).magnitude, 0f, 0.21f);
            Assert.Equal("Idle", a.m_currentState.StateName);
        });

        // m_archers shrinks as archers die, as the drop from six to five showed, so the loop runs
        // over a copy.
        foreach (Enemy a in chakravyuh.m_archers.ToArray())
            a.TakeDamage(EnemyScene.Sword(100f), Vector3.zero, Vector3.forward);
        Host.Run(0.2f);
        // The last archer's death raises the break event once and kills every soldier. Three
        // seconds later, Unity's null check reports each soldier destroyed.
        Assert.Equal(1, breaks);
        Assert.All(soldiers, s => Assert.True(s.IsDead()));
        Host.Run(3f);
        Assert.All(soldiers, s => Assert.True(s == null));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DronaLaserRunsBetweenBossAndHeroThenReturnsToIdle()
    {
        EnemyScene.Start();
        Enemy drona = EnemyScene.Prefab<Enemy>("Drona");
        // Drona stands 10 units in front of the hero, and the laser state is set to end after 2 s.
        drona.transform.position = new Vector3(0f, 0f, 10f);
        ESDronaLaser laser = EnemyScene.State<ESDronaLaser>(drona, "Laser");
        laser.m_exitAfter = 2f;
        laser.m_laserMover = EnemyScene.Inactive("LaserMover").AddComponent<DronaLaserMover>();
        laser.m_laserMover.m_audioEffect = AudioClip.Create("Hum", 1f);
        ParticleSystem beam = new GameObject("Beam").AddComponent<ParticleSystem>();
        ParticleSystem.EmissionModule emission = beam.emission;
        // The beam starts with emission off, so switching it on can be attributed to the laser
        // state.
        emission.enabled = false;
        laser.m_laserEffects = new[] { beam };
        laser.m_laserLineWave = new GameObject("Line").AddComponent<LineWave>();
        drona.gameObject.SetActive(true);
        Host.Frame();

        drona.RequestState("Laser");
        Host.Frame();
        Transform mover = laser.m_laserMover.transform;
        // The hum, started on the mover's first enable, follows it.
        Assert.True(mover.GetComponentInChildren<AudioSource>().isPlaying);
        Assert.Equal(0.1f, mover.position.y, 3);
        // On the first laser frame the mover sits 0.1 above the ground, roughly halfway between
        // Drona at z 10 and the hero at z 0.
        Assert.InRange(mover.position.z, 4.8f, 5.01f);
        Assert.True(beam.emission.enabled);
        Assert.Equal(1, laser.m_laserLineWave.updates);
        Assert.Equal(2, EnemyRegistry.Instance.curAttackWeightOnPlayer);

        // The boss turns to face the hero while the mover closes in on him.
        Host.Run(1f);
        // forward.z below -0.9 means the boss faces within about 25 degrees of straight at the
        // origin.
        Assert.True(drona.transform.forward.z < -0.9f);
        Assert.True(mover.position.z < 3.5f);
        // The extra 1.1 s passes the 2 s m_exitAfter. The state is then Idle, the beam and mover
        // are off, and the attack weight is back to 0.
        Host.Run(1.1f);
        Assert.Equal("Idle", drona.m_currentState.StateName);
        Assert.False(beam.emission.enabled);
        Assert.False(mover.gameObject.activeSelf);
        Assert.Equal(0, EnemyRegistry.Instance.curAttackWeightOnPlayer);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void KarnaRainOfFireDropsAnArrowOnTheHeroAndLeavesFire()
    {
        Abhimanyu hero = EnemyScene.Start();
        GameObject arrow = EnemyScene.Inactive("FireArrows");
        KarnaFireArrow fireArrow = arrow.AddComponent<KarnaFireArrow>();
        // The arrow pools under FireArrows, the same name as rain.m_aoePrefabPool, so the rain
        // state takes its arrow from this pool.
        fireArrow.m_pool = "FireArrows";
        GameObject projectile = EnemyScene.Child(arrow, "Projectile", Vector3.zero);
        projectile.AddComponent<Rigidbody>();
        projectile.AddComponent<SphereCollider>().isTrigger = true;
        projectile.AddComponent<KarnaFireArrowProjectile>();
        fireArrow.m_projectile = projectile.transform;
        fireArrow.collideParticle = EnemyScene.Child(arrow, "Splash", Vector3.zero);
        fireArrow.fireParticle = EnemyScene.Child(arrow, "Fire", Vector3.zero);
        fireArrow.fireParticle.layer = 16;
        fireArrow.fireParticle.tag = "HurtyTrigger";
        BoxCollider fireBox = fireArrow.fireParticle.AddComponent<BoxCollider>();
        fireBox.isTrigger = true;
        fireBox.size = new Vector3(2f, 2f, 2f);
        fireArrow.fireParticle.AddComponent<AoeMelee>();
        EnemyScene.Pool(fireArrow);
        Enemy karna = EnemyScene.Prefab<Enemy>("Karna");
        karna.transform.position = new Vector3(0f, 0f, 12f);
        KarnaRainOfFire rain = EnemyScene.State<KarnaRainOfFire>(karna, "Rain");
        rain.m_aoePrefabPool = "FireArrows";
        // Both waits are fixed ranges, 0.2 s before the attack and 6 s after it, so the timings
        // below do not vary.
        rain.m_waitBeforeAttacking = new Vector2(0.2f, 0.2f);
        rain.m_waitAfterAttacking = new Vector2(6f, 6f);
        rain.m_effectOnEnemy = EnemyScene.Child(karna.gameObject, "Aura", Vector3.zero).AddComponent<ParticleSystem>();
        karna.gameObject.SetActive(true);
        Host.Frame();

        karna.RequestState("Rain");
        Host.Run(0.5f);
        Assert.Equal(16, karna.m_animator.GetInteger("State"));
        EnemyScene.Swing(karna, 0.1f, 0.9f);
        // The arrow comes 2 s after the attack starts, where the hero stands, and falls through him.
        Host.Run(2.2f);
        KarnaFireArrow spawned = Assert.Single(Object.FindObjectsOfType<KarnaFireArrow>());
        Assert.Equal(0f, spawned.transform.position.magnitude, 3);
        Host.Run(1.5f);
        Assert.Equal(1, hero.m_arrowsHitCount);
        // One arrow hit for 10 damage. The next 1.5 s standing in the fire box brings the AoeMelee
        // damage to 20 and lands at least one melee hit.
        Assert.Equal(10f, EnemyScene.Hurt(hero), 3);
        Host.Run(1.5f);
        Assert.Equal(20f, spawned.fireParticle.GetComponent<AoeMelee>().damage);
        Assert.True(hero.m_meleeHitCount >= 1);
        // Five units away the hero is outside the 2-unit fire box. Three seconds later the pooled
        // arrow object is inactive again.
        hero.m_transform.position = new Vector3(5f, 0f, 0f);
        Host.Run(3f);
        Assert.False(spawned.gameObject.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void FireCircleTrapsTheHeroOnceWithItsOwnersLevel()
    {
        Abhimanyu hero = EnemyScene.Start();
        Enemy karna = EnemyScene.Prefab<Enemy>("Karna");
        // With base damage 10 and owner level 5, the circle is expected to deal 14 to the hero.
        karna.currentEnemyLvl = 5;
        karna.transform.position = new Vector3(0f, 0f, 12f);
        karna.gameObject.SetActive(true);
        GameObject go = EnemyScene.Inactive("FireCircle");
        go.transform.position = new Vector3(0f, 1f, 3f);
        FireCircleMover circle = go.AddComponent<FireCircleMover>();
        circle.m_collider = go.AddComponent<SphereCollider>();
        circle.m_collider.isTrigger = true;
        circle.enemy = karna;
        circle.damage = 10f;
        circle.weaponType = WeaponType.Ranged;
        circle.trapFor = 1f;
        circle.fireCircleLife = 10f;
        circle.m_moveSpeed = 2f;
        go.SetActive(true);

        // trapFor is 1 s. By 2.1 s the circle is inactive, the hero is free, and only one hit was
        // counted, so the circle traps once.
        Host.Run(1f);
        Assert.True(hero.m_freeze);
        Assert.Equal(14f, EnemyScene.Hurt(hero), 3);
        Host.Run(1.1f);
        Assert.False(go.activeSelf);
        Assert.False(hero.m_freeze);
        Assert.Equal(1, hero.m_arrowsHitCount);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]   // an area with no ground plane
    public void FireTrapCatchesTheHeroOnceArmedAndPausesTheArea(bool plane)
    {
        Abhimanyu hero = EnemyScene.Start();
        GameObject go = EnemyScene.Inactive("FireArea");
        DronaFireArea area = go.AddComponent<DronaFireArea>();
        area.m_rotation = go.AddComponent<MagicalFX.FX_Rotation>();
        // Without a plane, m_groundPlane stays null, and both cases must finish without an
        // exception.
        if (plane)
        {
            area.m_groundPlane = EnemyScene.Child(go, "Plane", Vector3.zero).AddComponent<MeshRenderer>();
            area.m_groundPlane.material = new Material();
        }
        area.m_onTrapHitEvents = new UnityEvent();
        int caught = 0;
        area.m_onTrapHitEvents.AddListener(() => caught++);
        GameObject trapGo = EnemyScene.Child(go, "Trap", Vector3.up);
        DronaFireTrap trap = trapGo.AddComponent<DronaFireTrap>();
        trap.m_trap = EnemyScene.Child(trapGo, "Spikes", Vector3.zero).transform;
        MeshRenderer spikes = trap.m_trap.gameObject.AddComponent<MeshRenderer>();
        trap.m_collider = trapGo.AddComponent<BoxCollider>();
        trap.m_collider.isTrigger = true;
        trap.m_arrowCollider = trap.m_trap.gameObject.AddComponent<BoxCollider>();
        trap.m_arrowCollider.isTrigger = true;
        trap.m_onPlayerHitTrigger = new UnityEvent();
        go.SetActive(true);
        area.SetRotationSpeed(30f);

        // Nothing is caught during the first second, and the hero is caught by 1.7 s, so arming
        // happens in between. When the hero is caught, the spikes hide and the area's rotation
        // speed drops to zero.
        Host.Run(1f);
        Assert.Equal(0, caught);
        Host.Run(0.7f);
        Assert.Equal(1, caught);
        Assert.True(hero.m_freezeFor > 0f);
        Assert.False(spikes.enabled);
        Assert.Equal(Vector3.zero, area.m_rotation.Speed);
        // After the 3 s pause the caught trap comes up again and the area turns once more.
        Host.Run(3f);
        Assert.True(spikes.enabled);
        Assert.True(area.m_rotation.Speed.z > 0f);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(3f, "HitVeryClose", true)]
    [InlineData(12f, "HitClose", true)]
    [InlineData(15f, "HitFar", false)]   // spawned before its Start
    public void GiantHandStrikesByTheHerosDistanceAndHurtsOnlyAfterTheGroundHit(float distance, string strike, bool started)
    {
        EnemyScene.Start();
        GameObject go = EnemyScene.Inactive("GiantHand");
        go.transform.position = new Vector3(0f, 0f, distance);
        DronaGiantHand hand = go.AddComponent<DronaGiantHand>();
        hand.m_animator = go.AddComponent<Animator>();
        Collider palm = go.AddComponent<BoxCollider>();
        hand.m_colliders = new[] { palm };
        hand.m_hitEffect = go.AddComponent<ParticleSystem>();
        hand.m_spawnEffect = hand.m_hitEffect;
        hand.m_shieldDeactivateTrigger = new GameObject("ShieldTrigger");
        hand.m_proximityTrigger = new GameObject("Proximity");
        hand.m_onHitGroundEvents = new UnityEvent();
        // The strike is expected only after this 1 s delay. At the fifty-fifth frame after
        // AboutToAttack it is still unset; by the sixty-sixth, only the trigger for this distance
        // is set.
        hand.m_hitAfterAbhimanyuEnterTrigger = 1f;
        if (started)
        {
            go.SetActive(true);
            Host.Frame();
        }

        hand.Spawn();
        Host.Frame();
        Assert.True(hand.m_proximityTrigger.activeSelf && hand.m_shieldDeactivateTrigger.activeSelf);
        hand.AboutToAttack();
        for (int i = 0; i < 66; i++)
        {
            Host.Frame();
            if (i == 54) Assert.False(hand.m_animator.IsTriggerSet(strike));
        }
        foreach (string other in new[] { "HitVeryClose", "HitClose", "HitFar" })
            Assert.Equal(other == strike, hand.m_animator.IsTriggerSet(other));
        // The palm collider stays off until HandHitGround and goes off again with DisableAttack.
        // The hand can therefore hurt only while it is down.
        Assert.False(palm.enabled);
        hand.HandHitGround();
        Assert.True(palm.enabled);
        hand.DisableAttack();
        Assert.False(palm.enabled);
    }

    /// <summary>
    /// Empty default and death states, m_rotateByOnStart 1, an obelisk 3 units up with its own
    /// effect, and no linked totems or objects to enable. The caller activates the totem.
    /// </summary>
    static EnemyTotem Totem(Vector3 at)
    {
        GameObject go = EnemyScene.Inactive("Totem");
        go.transform.position = at;
        EnemyTotem totem = go.AddComponent<EnemyTotem>();
        totem.m_defaultState = totem.m_deathState = "";
        totem.m_rotateByOnStart = 1;
        totem.m_obelisk = EnemyScene.Child(go, "Obelisk", new Vector3(0f, 3f, 0f)).transform;
        totem.m_obeliskEffect = totem.m_obelisk.gameObject.AddComponent<ParticleSystem>();
        totem.m_rotateTheseTotemsToo = new EnemyTotem[0];
        totem.m_enableOnPlay = new GameObject[0];
        totem.m_onAlignEvent = new UnityEvent();
        return totem;
    }

    [Fact]
    public void TotemTurnsAQuarterPerSettledHitAndRaisesItsObeliskWhenAligned()
    {
        EnemyScene.Start();
        EnemyTotem totem = Totem(new Vector3(-3f, 0f, 5f)), linked = Totem(new Vector3(3f, 0f, 5f));
        totem.m_rotateTheseTotemsToo = new[] { linked };
        int aligned = 0;
        totem.m_onAlignEvent.AddListener(() => aligned++);
        totem.gameObject.SetActive(true);
        linked.gameObject.SetActive(true);
        Talwar sword = EnemyScene.Sword(10f);

        // Started a quarter out of line; the second hit lands mid-turn and is ignored.
        for (int turn = 1; turn <= 3; turn++)
        {
            totem.TakeDamage(sword, Vector3.zero, Vector3.zero);
            totem.TakeDamage(sword, Vector3.zero, Vector3.zero);
            // Each pass waits 2.1 s so a turn can settle before the next pair of hits; the second
            // hit of each pair lands mid-turn.
            Host.Run(2.1f);
            // From the start at 90 degrees, each settled hit adds 90, giving 180, 270 and 360 for
            // turns 1 to 3. 360 is the aligned pose that raises the event once, and the linked
            // totem must match every turn.
            Quaternion expected = Quaternion.Euler(0f, 90f + 90f * turn, 0f);
            Assert.True(Quaternion.Angle(expected, totem.transform.rotation) < 0.5f);
            Assert.True(Quaternion.Angle(expected, linked.transform.rotation) < 0.5f);
            Assert.Equal(turn == 3 ? 1 : 0, aligned);
        }
        // Half a second after alignment, the obelisk is back at the height of 3 it was given in
        // Totem, with its effect emitting.
        Host.Run(0.5f);
        Assert.Equal(3f, totem.m_obelisk.position.y, 3);
        Assert.True(totem.m_obeliskEffect.emission.enabled);
        Assert.Empty(Host.Exceptions);
    }
}
