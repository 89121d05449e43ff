using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Does what the start does for the persistent objects: SyncClient, then GameData with its inspector
/// fields loaded from Data/GameData.json while inactive, then frames until GameData has read the
/// saved progress. Callers do Host.Reset() first, which empties PlayerPrefs in memory, so the start is a
/// new player's; setting PlayerPrefs.FilePath again after Host.Reset starts with what was saved.
/// </summary>
public static class GameScene
{
    public static GameData StartGame()
    {
        return StartGame(null);
    }

    /// <summary>
    /// inspector runs on the inactive GameData after the data is loaded, to set more inspector values.
    /// </summary>
    public static GameData StartGame(Action<GameData> inspector)
    {
        new GameObject("SyncClient").AddComponent<SyncClient>();

        GameObject go = new GameObject("GameData");
        go.SetActive(false);
        GameData gameData = go.AddComponent<GameData>();
        string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "GameData.json"));
        JsonUtility.FromJsonOverwrite(json, gameData);
        if (inspector != null)
        {
            inspector(gameData);
        }
        go.SetActive(true);

        for (int i = 0; i < 100 && !GameData.Instance.isInit; i++)
        {
            Host.Frame(1f / 60f);
        }
        return GameData.Instance;
    }
}
