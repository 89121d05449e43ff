using System;
using System.Collections.Generic;
using CnControls;
using UnityEngine;

/// <summary>
/// The start. Unity would load a scene; here this program does that part and no more: it loads the
/// game's data and saved progress, builds the first mission as its scene holds it (the hero, one
/// sub-wave of three spawn points taking skeletons from a pool, the events wired as the inspector
/// would), then runs frames with the touch stick pressing the bow's button, and prints what happens.
/// Progress is kept in PlayerPrefs.json beside the program, so the next run goes on from it.
/// </summary>
public static class Program
{
    public static void Main()
    {
        MissionConfiguration mission = MissionScene.Build(0, out SpawnManager manager);
        GameData gameData = GameData.Instance;
        int level = gameData.missionsData.currentMissionData.levelNo;
        Console.WriteLine("Saved progress: player level " + gameData.GetPlayerLvl() + ", " + gameData.GetTotalEnemyUnitsKilled(level) + " enemies killed so far");

        SpawnSubWave wave = MissionScene.Wave(mission.transform, 1f, 1f, 2,
            new Vector3(-4, 0, -8), new Vector3(0, 0, -6), new Vector3(4, 0, -8));
        mission.missionWaves.Add(wave);
        bool ended = false;
        mission.OnMissionStart.AddListener(wave.Spawn);
        mission.OnMissionStart.AddListener(() => Say("mission " + mission.m_name + " starts"));
        wave.afterSpawning.AddListener(() => Say("the wave has spawned all its enemies"));
        wave.onWaveEnd.AddListener(() => Say("the wave ends"));
        mission.OnMissionEnd.AddListener(() => { Say("mission ends"); ended = true; });
        mission.OnMissionEnd.AddListener(gameData.SaveData);
        manager.gameObject.SetActive(true);

        // The health each spawned enemy had at the last frame, to print its hits and its death, and
        // the names they are printed by.
        var health = new Dictionary<Enemy, float>();
        var names = new Dictionary<Enemy, string>();
        for (int frame = 0; frame < 60 * 60 && !ended; frame++)
        {
            // The player taps the bow button three times a second; the first tap takes the bow out.
            if (frame % 20 == 0)
            {
                CnInputManager.PressButton("Ranged");
            }
            Host.Frame();

            foreach (Enemy enemy in wave.m_enemySpawned)
            {
                if (!health.ContainsKey(enemy))
                {
                    health[enemy] = enemy.m_health;
                    names[enemy] = "skeleton " + (names.Count + 1);
                    Say(names[enemy] + " spawned at " + enemy.transform.position);
                }
            }
            foreach (Enemy enemy in new List<Enemy>(health.Keys))
            {
                if (enemy.m_health != health[enemy])
                {
                    health[enemy] = enemy.m_health;
                    Say(names[enemy] + (enemy.IsDead() ? " killed" : " hit, health " + enemy.m_health));
                }
            }
        }

        Console.WriteLine("Saved progress: " + gameData.GetTotalEnemyUnitsKilled(level) + " enemies killed, " + gameData.GetEnemyKilledByRanged(level) + " by arrows");
        PlayerPrefs.Save();
        foreach (Exception e in Host.Exceptions)
        {
            Console.WriteLine("error: " + e.Message);
        }
    }

    static void Say(string what)
    {
        Console.WriteLine(Time.time.ToString("0.00").PadLeft(6) + "s  " + what);
    }
}
