using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class EscortTests
{
    // The Hodor mission (the second shipped mission): SpawnManager's hodorPrefab is the escorted
    // payload (Hodor, Payload with its Idle and Move states, agent, obstacle, animator, health bar),
    // placed at the mission's hodorPosition. Returns the inactive SpawnManager's mission.
    static MissionConfiguration Escort(out SpawnManager manager)
    {
        Host.Reset();
        MissionConfiguration mission = MissionScene.Build(1, out manager);
        mission.hodorPosition = MissionScene.Child(null, "HodorPosition", new Vector3(2, 0, 0)).transform;

        GameObject go = MissionScene.Prefab("Hodor");
        go.layer = 26;
        Animator animator = go.AddComponent<Animator>();
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<NavMeshObstacle>();
        Hodor hodor = go.AddComponent<Hodor>();
        hodor.m_onTakeDamageLow = new UnityEvent();
        hodor.m_onTakeDamageMedium = new UnityEvent();
        hodor.m_onTakeDamageHigh = new UnityEvent();
        GameObject bar = MissionScene.Child(go.transform, "HealthBar", new Vector3(0, 2.5f, 0));
        typeof(Hodor).GetField("healthBar", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(hodor, bar.AddComponent<Slider>());
        hodor.hodorHealthBar = MissionScene.Child(bar.transform, "Fill", Vector3.zero).AddComponent<Image>();
        Payload payload = go.AddComponent<Payload>();
        payload.m_defaultState = "Idle";
        payload.animator = animator;
        go.AddComponent<PLIdle>().m_name = "Idle";
        go.AddComponent<PLMove>().m_name = "Move";
        manager.hodorPrefab = go;
        return mission;
    }

    static PayLoadCheckPoint CheckPoint(Vector3 position)
    {
        PayLoadCheckPoint point = MissionScene.Child(null, "CheckPoint", position).AddComponent<PayLoadCheckPoint>();
        point.m_eventsOnReachCheckPoint = new UnityEvent();
        return point;
    }

    // SpawnManager.Start has made Hodor at the mission's hodorPosition.
    static Payload Started(SpawnManager manager)
    {
        manager.gameObject.SetActive(true);
        Host.Frame();
        return Hodor.Instance.GetComponent<Payload>();
    }

    // The mission's start has the first checkpoint call the payload to it; reaching it starts
    // a sub-wave there, and once its enemy is dead the sub-wave's end (which also ends the mission)
    // has the next checkpoint call it on.
    [Fact]
    public void Payload_ReachesCheckPoint_WaitsForItsWave_MovesOnToTheNext()
    {
        var log = new List<string>();
        MissionConfiguration mission = Escort(out SpawnManager manager);
        SpawnSubWave wave = MissionScene.Wave(mission.transform, 0f, 1f, 2, new Vector3(8, 0, 5));
        mission.missionWaves.Add(wave);
        mission.OnMissionEnd.AddListener(() => log.Add("mission end"));
        PayLoadCheckPoint first = CheckPoint(new Vector3(2, 0, 5));
        PayLoadCheckPoint last = CheckPoint(new Vector3(2, 0, 10));
        first.m_eventsOnReachCheckPoint.AddListener(wave.Spawn);
        last.m_eventsOnReachCheckPoint.AddListener(() => log.Add("last reached"));
        mission.OnMissionStart.AddListener(first.MovePayLoadHere);
        wave.onWaveEnd.AddListener(last.MovePayLoadHere);
        Payload payload = Started(manager);
        Assert.Equal(new Vector3(2, 0, 0), payload.transform.position);

        Host.Run(7f);
        Assert.Equal(first.transform.position, payload.transform.position);
        Assert.Equal("Idle", payload.m_currentState.StateName);
        Enemy enemy = Assert.Single(wave.m_enemySpawned);
        Assert.Empty(log);

        enemy.ForceKill();
        Host.Frame();
        Assert.Equal(new[] { "mission end" }, log);
        Host.Run(7f);
        Assert.Equal(new[] { "mission end", "last reached" }, log);
        Assert.Equal(last.transform.position, payload.transform.position);
        Assert.False(payload.agent.enabled);
        Assert.True(payload.navMeshObstacle.enabled);
        Assert.Empty(Host.Exceptions);
    }

    // An enemy within closestDistance halts the payload at the next check; with none near it
    // resumes.
    [Fact]
    public void Payload_StopsWhileAnEnemyIsNear()
    {
        MissionConfiguration mission = Escort(out SpawnManager manager);
        SpawnPoint point = MissionScene.Point(mission.transform, new Vector3(5, 0, 3), SpawnPoint.HittableType.DontHit);
        Payload payload = Started(manager);
        payload.MoveTo(CheckPoint(new Vector3(2, 0, 20)));
        Host.Run(1f);
        point.SpawnAndAdd();
        Host.Run(1.1f);
        Vector3 halted = payload.transform.position;
        Host.Run(1f);
        Assert.Equal(halted, payload.transform.position);
        Assert.Equal(0f, payload.animator.GetFloat("Speed"));

        manager.GetClosestEnemy(SpawnPoint.HittableType.AnyWeapon, payload.transform).ForceKill();
        Host.Run(1.1f);
        Assert.True(payload.transform.position.z > halted.z);
        Assert.Equal(1f, payload.animator.GetFloat("Speed"));
    }

    // Every hit stops the payload for hurtTime; only every third plays Hurt.
    [Fact]
    public void Payload_EveryHitStopsIt_EveryThirdPlaysHurt()
    {
        Escort(out SpawnManager manager);
        Payload payload = Started(manager);
        payload.MoveTo(CheckPoint(new Vector3(2, 0, 20)));
        Host.Run(0.5f);
        for (int hit = 1; hit <= 3; hit++)
        {
            Assert.False(payload.animator.GetBool("Hurt"));
            Hodor.Instance.TakeDamage(1f, 0, WeaponType.Melee, Vector3.zero, Vector3.forward);
            Assert.Equal(0f, payload.agent.speed);
        }
        Assert.True(payload.animator.GetBool("Hurt"));
        Host.Run(1.1f);
        Assert.Equal(1f, payload.agent.speed);
    }

    // Hit levels with the default range (5, 10), at its bounds.
    [Theory]
    [InlineData(5f, "low")]
    [InlineData(10f, "medium")]
    [InlineData(10.5f, "high")]
    public void Hodor_GradesHits(float damage, string level)
    {
        Escort(out SpawnManager manager);
        Started(manager);
        var log = new List<string>();
        Hodor.Instance.m_onTakeDamageLow.AddListener(() => log.Add("low"));
        Hodor.Instance.m_onTakeDamageMedium.AddListener(() => log.Add("medium"));
        Hodor.Instance.m_onTakeDamageHigh.AddListener(() => log.Add("high"));
        Hodor.Instance.TakeDamage(damage, 0, WeaponType.Ranged, Vector3.zero, Vector3.forward);
        Assert.Equal(new[] { level }, log);
    }

    // Max health is the mission's hodorHealth (100); the bar eases to the ratio and blends its
    // colour; at zero health GameOver ends the mission and Hodor is deactivated.
    [Fact]
    public void Hodor_HealthBar_AndGameOverAtZero()
    {
        Escort(out SpawnManager manager);
        Started(manager);
        Hodor hodor = Hodor.Instance;
        Assert.Equal(100f, hodor.m_maxHealth);
        hodor.TakeDamage(50f, 0, WeaponType.Melee, Vector3.zero, Vector3.forward);
        Host.Run(2f);
        Assert.Equal(0.5f, hodor.GetComponentInChildren<Slider>().value, 3);
        Assert.Equal(new Color(0.5f, 0.5f, 0f, 1f), hodor.hodorHealthBar.color);
        Assert.False(hodor.IsDead());

        hodor.TakeDamage(50f, 0, WeaponType.Melee, Vector3.zero, Vector3.forward);
        Assert.True(hodor.IsDead());
        Host.Run(2.1f);
        Assert.Equal("GameOver", HudManager.Instance.m_currentState.StateName);
        Assert.False(hodor.gameObject.activeSelf);
    }
}
