// Stand-in for Stan's Assets Android Native Google Play connection and saved games: snapshots are files in a folder of their own, apart from PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using SA.Common.Base;
using UnityEngine;

/// <summary>
/// The Play services connection object. Sign-in and leaderboards go through Social here, so
/// creating it is all the game asks of it.
/// </summary>
public class GooglePlayConnection : SA.Common.Pattern.Singleton<GooglePlayConnection>
{
}

public class GooglePlayResult
{
    public GooglePlayResult(bool success)
    {
        isSuccess = success;
    }

    public bool isSuccess { get; private set; }
}

public class GP_SnapshotMeta
{
    public string Title;
    internal string Description;
    internal long PlayedTime;
    internal int Revision;
    internal long LastModified;
}

public class GP_Snapshot
{
    public string stringData;
    internal GP_SnapshotMeta meta;
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
    public GP_SpanshotLoadResult(bool success, GP_Snapshot snapshot) : base(success)
    {
        Snapshot = snapshot;
    }

    public GP_Snapshot Snapshot { get; private set; }
}

/// <summary>
/// The device's snapshot met a stored one that changed since this device last loaded it.
/// </summary>
public class GP_SnapshotConflict
{
    private readonly GooglePlaySavedGamesManager manager;

    internal GP_SnapshotConflict(GooglePlaySavedGamesManager manager, GP_Snapshot snapshot, GP_Snapshot conflicting)
    {
        this.manager = manager;
        Snapshot = snapshot;
        ConflictingSnapshot = conflicting;
    }

    public GP_Snapshot Snapshot { get; private set; }

    public GP_Snapshot ConflictingSnapshot { get; private set; }

    public void Resolve(GP_Snapshot snapshot)
    {
        manager.Store(ConflictingSnapshot.meta.Title, snapshot.meta.Description, snapshot.stringData, snapshot.meta.PlayedTime);
    }
}

public class GooglePlaySavedGamesManager : SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>
{
    public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded = delegate { };
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded = delegate { };
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult = delegate { };
    public static event Action<GP_SnapshotConflict> ActionConflict = delegate { };

    // Folder holding the snapshots (the cloud). Unset: env GAME_SAVEDGAMES_PATH, else "savedgames"
    // beside the persistent data folder, so a wipe of the device data leaves them.
    private static string SavedGamesFolder = Environment.GetEnvironmentVariable("GAME_SAVEDGAMES_PATH");

    private List<GP_SnapshotMeta> availableGameSaves = new List<GP_SnapshotMeta>();

    public List<GP_SnapshotMeta> AvailableGameSaves
    {
        get { return availableGameSaves; }
    }

    private static string Folder
    {
        get
        {
            if (!string.IsNullOrEmpty(SavedGamesFolder))
            {
                return SavedGamesFolder;
            }
            return Path.GetFullPath(Path.Combine(Application.persistentDataPath, "..", "savedgames"));
        }
    }

    // The revision of each snapshot this device last loaded or wrote, kept with the device data.
    private static string SeenFile
    {
        get { return Path.Combine(Application.persistentDataPath, "savedgames-seen.json"); }
    }

    public void LoadAvailableSavedGames()
    {
        NativeReply.After(this, NativeReply.Delay, () =>
        {
            availableGameSaves = new List<GP_SnapshotMeta>();
            if (Directory.Exists(Folder))
            {
                availableGameSaves = Directory.GetFiles(Folder, "*.json")
                    .Select(file => ReadStored(file).meta)
                    .OrderByDescending(meta => meta.LastModified)
                    .ToList();
            }
            ActionAvailableGameSavesLoaded(new GooglePlayResult(true));
        });
    }

    public void LoadSpanshotByName(string name)
    {
        NativeReply.After(this, NativeReply.Delay, () =>
        {
            string file = SnapshotFile(name);
            if (!File.Exists(file))
            {
                ActionGameSaveLoaded(new GP_SpanshotLoadResult(false, null));
                return;
            }
            GP_Snapshot snapshot = ReadStored(file);
            MarkSeen(name, snapshot.meta.Revision);
            ActionGameSaveLoaded(new GP_SpanshotLoadResult(true, snapshot));
        });
    }

    /// <summary>
    /// Writes the snapshot, or raises ActionConflict when the stored one changed since this device
    /// last loaded it. The cover image is not kept.
    /// </summary>
    public void CreateNewSnapshot(string name, string description, Texture2D coverImage, string data, long playedTime)
    {
        NativeReply.After(this, NativeReply.Delay, () =>
        {
            string file = SnapshotFile(name);
            if (File.Exists(file))
            {
                GP_Snapshot stored = ReadStored(file);
                int seen;
                if (!ReadSeen().TryGetValue(name, out seen) || seen != stored.meta.Revision)
                {
                    GP_Snapshot mine = new GP_Snapshot();
                    mine.stringData = data;
                    mine.meta = new GP_SnapshotMeta { Title = name, Description = description, PlayedTime = playedTime };
                    ActionConflict(new GP_SnapshotConflict(this, mine, stored));
                    return;
                }
            }
            Store(name, description, data, playedTime);
        });
    }

    internal void Store(string name, string description, string data, long playedTime)
    {
        string file = SnapshotFile(name);
        int revision = File.Exists(file) ? ReadStored(file).meta.Revision + 1 : 1;
        GP_Snapshot snapshot = new GP_Snapshot();
        snapshot.stringData = data;
        snapshot.meta = new GP_SnapshotMeta
        {
            Title = name, Description = description, PlayedTime = playedTime,
            Revision = revision, LastModified = DateTime.UtcNow.Ticks
        };

        Directory.CreateDirectory(Folder);
        var stored = new Dictionary<string, object>
        {
            { "Title", name }, { "Description", description }, { "PlayedTime", playedTime },
            { "Revision", revision }, { "LastModified", snapshot.meta.LastModified }, { "Data", data }
        };
        File.WriteAllText(file, JsonSerializer.Serialize(stored));
        MarkSeen(name, revision);
        ActionGameSaveResult(new GP_SpanshotLoadResult(true, snapshot));
    }

    private static string SnapshotFile(string name)
    {
        return Path.Combine(Folder, name + ".json");
    }

    private static GP_Snapshot ReadStored(string file)
    {
        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
        {
            JsonElement root = doc.RootElement;
            GP_Snapshot snapshot = new GP_Snapshot();
            snapshot.stringData = root.GetProperty("Data").GetString();
            snapshot.meta = new GP_SnapshotMeta
            {
                Title = root.GetProperty("Title").GetString(),
                Description = root.GetProperty("Description").GetString(),
                PlayedTime = root.GetProperty("PlayedTime").GetInt64(),
                Revision = root.GetProperty("Revision").GetInt32(),
                LastModified = root.GetProperty("LastModified").GetInt64()
            };
            return snapshot;
        }
    }

    private static Dictionary<string, int> ReadSeen()
    {
        if (!File.Exists(SeenFile))
        {
            return new Dictionary<string, int>();
        }
        return JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(SeenFile));
    }

    private static void MarkSeen(string name, int revision)
    {
        Dictionary<string, int> seen = ReadSeen();
        seen[name] = revision;
        Directory.CreateDirectory(Path.GetDirectoryName(SeenFile));
        File.WriteAllText(SeenFile, JsonSerializer.Serialize(seen));
    }
}
