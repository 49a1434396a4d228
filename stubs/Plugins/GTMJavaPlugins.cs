// Stand-in for the tag-manager Java plugin (com.telrenex.gtm.GTMPlugin) and Unity's Java player class (com.unity3d.player.UnityPlayer) behind AndroidJavaObject: the default container is a JSON export read from the shipped Data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Imitates the tag-manager Java plugin and Unity's UnityPlayer behind AndroidJavaObject. GTMPlugin
/// reads the default container JSON from the Data folder beside the game and keeps its constants,
/// value collections and experiment variations. It answers lookups without ever fetching a
/// container from the network.
/// </summary>
public static class GTMJavaPlugins
{
    public static void Register()
    {
        AndroidJavaClass.Register("com.telrenex.gtm.GTMPlugin", typeof(com.telrenex.gtm.GTMPlugin));
        AndroidJavaClass.Register("com.unity3d.player.UnityPlayer", typeof(com.unity3d.player.UnityPlayer));
    }
}

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();
    }

    public class UnityPlayerActivity
    {
        // The app's bundled assets: the Data folder shipped beside the game.
        public string AssetsPath
        {
            // An Android activity reads its bundled assets from the APK; this instead points at a
            // Data folder under the app's base directory.
            get { return Path.Combine(AppContext.BaseDirectory, "Data"); }
        }
    }
}

namespace com.telrenex.gtm
{
    /// <summary>
    /// Answers container variables: constants ("c"), value collections ("vc") and experiments
    /// ("gae", the variation whose expID equals the data layer's expID). An experiment value wins
    /// over a collection value, which wins over a constant. Offline, the container is always the
    /// default one shipped with the app.
    /// </summary>
    public class GTMPlugin
    {
        private readonly com.unity3d.player.UnityPlayerActivity activity;
        private readonly Dictionary<string, string> dataLayer = new Dictionary<string, string>();
        private readonly Dictionary<string, string> constants = new Dictionary<string, string>();
        private readonly Dictionary<string, string> collections = new Dictionary<string, string>();
        // Per experiment: expID -> the variation's values.
        private readonly List<Dictionary<string, Dictionary<string, string>>> experiments = new List<Dictionary<string, Dictionary<string, string>>>();
        private string containerFile;
        private long lastRefreshTime;

        public GTMPlugin(com.unity3d.player.UnityPlayerActivity activity, string callbackObjectName)
        {
            this.activity = activity;
        }

        public bool Initialize(string containerID, string binaryContainerName, bool debugMode)
        {
            containerFile = Path.Combine(activity.AssetsPath, binaryContainerName + ".json");
            if (!File.Exists(containerFile))
            {
                Debug.LogError("GTMPlugin: no default container " + containerFile + " for " + containerID);
                return false;
            }
            LoadContainer();
            if (debugMode)
            {
                Debug.Log("GTMPlugin: container " + containerID + " loaded from " + containerFile);
            }
            return true;
        }

        public void Refresh()
        {
            if (containerFile != null)
            {
                // Refreshing rereads the same local file rather than requesting a newer container
                // over the network.
                LoadContainer();
            }
        }

        public long GetLastRefreshTime()
        {
            return lastRefreshTime;
        }

        public bool IsDefault()
        {
            // No network here: the container is never fetched, only the shipped default is used.
            return true;
        }

        public void PushValueToDataLayer(string key, string value)
        {
            dataLayer[key] = value;
        }

        public string GetValueFromDataLayer(string key)
        {
            string value;
            return dataLayer.TryGetValue(key, out value) ? value : null;
        }

        public string GetString(string key)
        {
            return Lookup(key) ?? string.Empty;
        }

        public bool GetBool(string key)
        {
            bool value;
            return bool.TryParse(Lookup(key), out value) && value;
        }

        public long GetLong(string key)
        {
            long value;
            if (long.TryParse(Lookup(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return (long)GetDouble(key);
        }

        public double GetDouble(string key)
        {
            double value;
            return double.TryParse(Lookup(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        private string Lookup(string key)
        {
            string value;
            string expID = GetValueFromDataLayer("expID");
            foreach (Dictionary<string, Dictionary<string, string>> experiment in experiments)
            {
                Dictionary<string, string> variation;
                if (expID != null && experiment.TryGetValue(expID, out variation) && variation.TryGetValue(key, out value))
                {
                    return value;
                }
            }
            if (collections.TryGetValue(key, out value) || constants.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        private void LoadContainer()
        {
            constants.Clear();
            collections.Clear();
            experiments.Clear();
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(containerFile)))
            {
                foreach (JsonElement variable in doc.RootElement.GetProperty("containerVersion").GetProperty("variable").EnumerateArray())
                {
                    string type = variable.GetProperty("type").GetString();
                    JsonElement parameters = variable.GetProperty("parameter");
                    if (type == "c")
                    {
                        constants[variable.GetProperty("name").GetString()] = parameters[0].GetProperty("value").GetString();
                    }
                    else if (type == "vc")
                    {
                        ReadCollection(parameters[0].GetProperty("value").GetString(), collections);
                    }
                    else if (type == "gae")
                    {
                        experiments.Add(ReadExperiment(parameters));
                    }
                }
            }
            // A setting for runs and tests: the cross-promo folder on a local server.
            string crossPromoLink = Environment.GetEnvironmentVariable("GAME_CROSSPROMO_LINK");
            if (!string.IsNullOrEmpty(crossPromoLink))
            {
                constants["CrossPromoLink"] = crossPromoLink;
            }
            lastRefreshTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        private static Dictionary<string, Dictionary<string, string>> ReadExperiment(JsonElement parameters)
        {
            var variations = new Dictionary<string, Dictionary<string, string>>();
            foreach (JsonElement parameter in parameters.EnumerateArray())
            {
                if (parameter.GetProperty("key").GetString() != "variations")
                {
                    continue;
                }
                foreach (JsonElement variation in parameter.GetProperty("list").EnumerateArray())
                {
                    string expID = null;
                    var values = new Dictionary<string, string>();
                    foreach (JsonElement entry in variation.GetProperty("map").EnumerateArray())
                    {
                        if (entry.GetProperty("key").GetString() == "expID")
                        {
                            expID = entry.GetProperty("value").GetString();
                        }
                        else
                        {
                            ReadCollection(entry.GetProperty("value").GetString(), values);
                        }
                    }
                    variations[expID] = values;
                }
            }
            return variations;
        }

        // Collection text "{'a': '1', 'b': '2'}": entries split at ',' and key from value at ':'.
        private static void ReadCollection(string text, Dictionary<string, string> into)
        {
            foreach (string entry in text.Replace("\n", string.Empty).Split(','))
            {
                string[] pair = entry.Trim(' ', '{', '}').Split(':');
                into[pair[0].Trim('\'', ' ')] = pair[1].Trim('\'', ' ');
            }
        }
    }
}
