/*
 * Bridges the game to an Android Java tag manager object. Awake builds that object with the
 * current activity. Initialize then pushes player flags to the data layer, loads the container,
 * and picks or restores an experiment id kept in PlayerPrefs. Typed getters read container values
 * through GetValue, which keeps cached entries in a per-type list and refetches one after a random
 * lifetime of 1 to 1.5 hours or when forced. Every call that reaches Java uses GTMPlugin, so it
 * only works after Awake has created it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleTagManagerPlugin : Singleton<GoogleTagManagerPlugin>
{

    public string containerID;
    public string IOSContainerID;
    public string binaryContainerName;
    public bool debugMode;

    private AndroidJavaObject GTMPlugin;
    private bool loaded;
    private GoogleTagEditorMode googleTagEditor;

    List<CachedValue<double>> cachedDoubles = new List<CachedValue<double>>();
    List<CachedValue<long>> cachedLongs = new List<CachedValue<long>>();
    List<CachedValue<string>> cachedStrings = new List<CachedValue<string>>();
    List<CachedValue<bool>> cachedBools = new List<CachedValue<bool>>();

    public class CachedValue<T>
    {
        public T value;
        public string name;
        public DateTime refreshedTime;
        public float timeToCache;

        public CachedValue(string name, T value)
        {
            this.name = name;
            this.value = value;
            this.refreshedTime = DateTime.Now;
            // This is the lifetime in hours, drawn between 1.0 and 1.5, so entries fetched
            // together get different expiry times. For example, 1.2 makes GetValue refetch the
            // value once it is older than 72 minutes.
            this.timeToCache = UnityEngine.Random.Range(1.0f, 1.5f);
        }
    }

    void PushCustomConditionsToDataLayer()
    {
    }

    void RegisterCustomCallbacks()
    {
    }

    public void PushValueToDataLayer(string key, string value)
    {
        GTMPlugin.Call("PushValueToDataLayer", key, value);
    }

    public string GetValueFromDataLayer(string key)
    {
        return GTMPlugin.Call<string>("GetValueFromDataLayer", key);
    }

    public void CustomTagCallback(string message)
    {
         Debug.Log("GoogleTagManager CustomTagCallback: " + message);
    }

    public void CustomMacroCallback(string message)
    {
        Debug.Log("UNITYXXX Macro Siema Jasiuuu: " + message);
    }

    public void Refresh()
    {
        GTMPlugin.Call("Refresh");
    }

    public long GetLastRefreshTime()
    {
        return GTMPlugin.Call<long>("GetLastRefreshTime");
    }

    public bool IsDefault()
    {
        return GTMPlugin.Call<bool>("IsDefault");
    }

    public bool IsLoaded()
    {
        return loaded;
    }

    private void Initialize(){
        // Both flags are pushed before the first LoadContainer, so the loaded container sees them.
        // GTM_OLD_PLAYER is only written at the end, so IsNewPlayer stays true until one
        // Initialize has finished.
        bool isNew = !PlayerPrefs.HasKey("GTM_OLD_PLAYER");
        PushValueToDataLayer ("IsNewPlayer", isNew.ToString());

        bool neverHadExp = !PlayerPrefs.HasKey("GTM_HAD_EXP");
        PushValueToDataLayer("NeverHadExp", neverHadExp.ToString());

        PushCustomConditionsToDataLayer();
		
        LoadContainer();
        RegisterCustomCallbacks();

        if (!PlayerPrefs.HasKey("GTM_EXP_ID") || PlayerPrefs.GetString("GTM_EXP_ID") == string.Empty || PlayerPrefs.GetString("GTM_EXP_ID") == null) {
            string experiment = string.Empty;
            string assignedExpID = string.Empty;

            string weightsString = GetString("ExperimentWeights");
            List<int> expIDList = GetExpIDList(weightsString);

            PushValueToDataLayer("expID", "0");
            // Candidates are tried in shuffled order, each with a fresh expKey. The first non-empty
            // expKey ends the loop. If none yields a key, an empty id is stored.
            while (experiment.Length == 0 && expIDList.Count > 0) {
                int expID = expIDList[0];
                expIDList.RemoveAt(0);

                PushValueToDataLayer("expID", expID.ToString());
                LoadContainer();
                // Forcing a refresh is needed because the cache would otherwise return the expKey
                // read for the previous candidate instead of the one from the container just
                // reloaded.
                experiment = GetString("expKey", true);
                if (experiment.Length > 0) {
                    PlayerPrefs.SetString("GTM_HAD_EXP", "True");
                    assignedExpID = expID.ToString();
                }
            }
            // The stored value is the id that gave the expKey, and the else branch pushes it back
            // as expID.
            PlayerPrefs.SetString("GTM_EXP_ID", assignedExpID);
        } else {
            // The stored id is pushed before the container loads, so a returning player gets the
            // same expID on every start.
            string expID = PlayerPrefs.GetString("GTM_EXP_ID");
            PushValueToDataLayer("expID", expID);
            LoadContainer();
        }

        PlayerPrefs.SetString("GTM_OLD_PLAYER", "True");
    }

    private void LoadContainer(){
        // loaded holds only the result of the most recent call, so after Initialize it reflects
        // the last LoadContainer in the sequence.
        loaded = GTMPlugin.Call<bool>("Initialize", containerID, binaryContainerName, debugMode);
    }

    new void Awake()
    {
		base.Awake ();
        // GTMPlugin has to exist before Initialize runs, since every data layer push and container
        // load goes through it. The GameObject's name is handed to the Java constructor along with
        // the activity.
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        GTMPlugin = new AndroidJavaObject(
                "com.telrenex.gtm.GTMPlugin",
                activity,
                gameObject.name
            );
		Initialize();
		if (!loaded){
			Debug.LogError ("TagManagerLoadError");
		}
		if (debugMode) {
			Debug.Log ("GoogleTagManager IsDefault: " + IsDefault ());
		}
    }

    public string GetString(string valueName, bool forceRefresh=false) {
        return GetValue<string>(valueName, cachedStrings, forceRefresh);
    }

    public bool GetBool(string valueName, bool forceRefresh = false){
        return GetValue<bool>(valueName, cachedBools, forceRefresh);
    }

    public int GetInt(string valueName, bool forceRefresh = false)
    {
        // Convert.ToInt32 throws OverflowException when the long lies outside the int range.
        return Convert.ToInt32(GetLong(valueName, forceRefresh));
    }

    public long GetLong(string valueName, bool forceRefresh = false)
    {
        return GetValue<long>(valueName, cachedLongs, forceRefresh);
    }

    public float GetFloat(string valueName, bool forceRefresh = false)
    {
        // Convert.ToSingle narrows the double to float precision.
        return Convert.ToSingle(GetDouble(valueName, forceRefresh));
    }

    public double GetDouble(string valueName, bool forceRefresh = false)
    {
        return GetValue<double>(valueName, cachedDoubles, forceRefresh);
    }

    /// <summary>
    /// Maps T to the Java getter of the same kind. Any type other than string, bool, long or double
    /// returns default(T) without calling Java.
    /// </summary>
    T GetContainerValue<T>(string valueName)
    {
        if (typeof(T) == typeof(string))
        {
            return GTMPlugin.Call<T>("GetString", valueName);
        } else if (typeof(T) == typeof(bool))
        {
            return GTMPlugin.Call<T>("GetBool", valueName);
        } else if (typeof(T) == typeof(long))
        {
            return GTMPlugin.Call<T>("GetLong", valueName);
        } else if (typeof(T) == typeof(double))
        {
            return GTMPlugin.Call<T>("GetDouble", valueName);
        }
        return default(T);
    }

    T GetValue<T>(string valueName, List<CachedValue<T>> cachedList, bool forceRefresh)
    {
		bool cachedValue = false;
        T valueFromContainer;
        CachedValue<T> cachedValueObject = cachedList.Find(x => x.name == valueName);
        // A value is refetched when forced, absent, or older than its timeToCache in hours. The
        // old entry is removed before the new one is added, so each name has at most one entry per
        // list.
        if (forceRefresh || cachedValueObject == null || (DateTime.Now - cachedValueObject.refreshedTime).TotalHours > cachedValueObject.timeToCache)
        {
            valueFromContainer = GetContainerValue<T>(valueName);
            if (cachedList.Contains(cachedValueObject))
            {
                cachedList.Remove(cachedValueObject);
            }
            cachedValueObject = new CachedValue<T>(valueName, valueFromContainer);
            cachedList.Add(cachedValueObject);
			cachedValue = false;
        }
        else
        {
            valueFromContainer = cachedValueObject.value;
			cachedValue = true;
        }

        if (debugMode)
        {
			Debug.Log("GoogleTagManager variable ( cached - " + cachedValue.ToString() + "): " + valueName + " = " + valueFromContainer.ToString());
        }
        return valueFromContainer;
    }

    private bool StringArrayContains(string[] array, string target)
    {
        foreach (string value in array)
        {
            if (value == target)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Parses "id-weight;" pairs and returns each id repeated weight times in random order.
    /// Example: "1-2;3-1;" trims to "1-2;3-1" and expands to [1,1,3], and the loop below may yield
    /// [3,1,1]. A heavier id is more likely to come first. Empty text returns an empty list.
    /// </summary>
    private List<int> GetExpIDList(string weightsText)
    {
        List<int> expArray = new List<int>();

        List<int> weightsList = new List<int>();
        if (weightsText.Length == 0)
        {
            return expArray;
        }
        weightsText = weightsText.TrimEnd(';');

        string[] weightsTextArray = weightsText.Split(';');

        foreach (string value in weightsTextArray)
        {
            string[] temp = value.Split('-');
            for (int i = 0; i < int.Parse(temp[1]); i++)
            {
                weightsList.Add(int.Parse(temp[0]));
            }
        }

        int n = weightsList.Count;
        while (n > 0)
        {
            // Random.Range with int bounds excludes the upper bound, so k always indexes a
            // remaining element.
            int k = UnityEngine.Random.Range(0, n);
            n--;

            expArray.Add(weightsList[k]);
            weightsList.RemoveAt(k);
        }
        return expArray;
    }
}
