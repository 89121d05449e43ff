// Stands in for the cloud identity credentials (federated logins such as a Facebook token) and the
// cloud dataset that SyncClient synchronizes. Here the "cloud" is a JSON file on this machine and a
// synchronize completes at once through its callback.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Cloud
{
    /// <summary>Identity credentials: records the logins added to them.</summary>
    public class IdentityCredentials
    {
        public readonly Dictionary<string, string> Logins = new Dictionary<string, string>();

        public void AddLogin(string providerName, string token)
        {
            Logins[providerName] = token;
        }
    }

    /// <summary>
    /// A key/value dataset. Put records a local change; Synchronize writes the local changes to the
    /// file, then hands every record of the file to the callback.
    /// </summary>
    public class Dataset
    {
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Cloud");

        readonly string m_path;
        readonly Dictionary<string, string> m_changes = new Dictionary<string, string>();

        public Dataset(string name)
        {
            m_path = Path.Combine(Folder, name + ".json");
        }

        public void Put(string key, string value)
        {
            m_changes[key] = value;
        }

        public void Synchronize(Action<IDictionary<string, string>> onSynchronized)
        {
            Dictionary<string, string> records = File.Exists(m_path)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(m_path))
                : new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> change in m_changes)
            {
                records[change.Key] = change.Value;
            }
            m_changes.Clear();
            Directory.CreateDirectory(Folder);
            File.WriteAllText(m_path, JsonSerializer.Serialize(records));
            onSynchronized(records);
        }
    }
}
