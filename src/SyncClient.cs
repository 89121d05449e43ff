using System.Collections.Generic;
using UnityEngine;
using Cloud;

/// <summary>
/// Keeps the saved data on this machine through PlayerPrefs and synchronizes it with the player's
/// cloud dataset. Only the first instance survives and persists across scene loads.
/// </summary>
public class SyncClient : MonoBehaviour {
    public static SyncClient Instance { get; private set; }

    public IdentityCredentials Credentials { get; private set; }
    Dataset m_dataset;

    private void Awake () {
        if (Instance != null) {
            Destroy (gameObject);
        } else {
            Credentials = new IdentityCredentials ();
            m_dataset = new Dataset ("PlayerProgress");
            Instance = this;
            DontDestroyOnLoad (gameObject);
        }
    }

    /// <summary>
    /// A key with no record gives an empty string.
    /// </summary>
    public string GetData (string key) {
        return PlayerPrefs.GetString (key, string.Empty);
    }

    /// <summary>
    /// Stored at once on this machine, and sent to the cloud at the next synchronize.
    /// </summary>
    public void PutData (string key, string value) {
        PlayerPrefs.SetString (key, value);
        m_dataset.Put (key, value);
        PlayerPrefs.Save ();
    }

    /// <summary>
    /// Sends this run's changes, takes every cloud record into PlayerPrefs, then lets GameData read
    /// the progress: the online start waits for this.
    /// </summary>
    public void FBSynchronize () {
        m_dataset.Synchronize (OnSynchronized);
    }

    void OnSynchronized (IDictionary<string, string> records) {
        foreach (KeyValuePair<string, string> record in records) {
            PlayerPrefs.SetString (record.Key, record.Value);
        }
        PlayerPrefs.Save ();
        GameData.Instance.ReadData ();
    }
}
