using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SelbeDor.MicroAnalytics;
using UnityEngine;
using Xunit;

public class RemoteConfigTests
{
    // The first start assigns an experiment from ExperimentWeights, later starts keep it;
    // values come through Parameters and stay cached until a forced refresh; GA logs the session.
    [Fact]
    public void TheFirstStartAssignsAnExperimentAndValuesAreCached()
    {
        TestKit.StartNew();
        GoogleTagManagerPlugin gtm = GoogleTagManagerPlugin.Instance;
        string exp = PlayerPrefs.GetString("GTM_EXP_ID");
        Assert.Contains(exp, new[] { "1", "2" });
        Assert.Equal(exp, gtm.GetValueFromDataLayer("expID"));
        Assert.Equal(exp == "2" ? 25f : 20f, Parameters.coinAmmountPerSection);
        Assert.Equal(180.0, Parameters.interstitialBetweenTime);

        string other = exp == "1" ? "2" : "1";
        gtm.PushValueToDataLayer("expID", other);
        Assert.Equal(exp == "2" ? 25f : 20f, Parameters.coinAmmountPerSection);
        Assert.Equal(other == "2" ? 25f : 20f, gtm.GetFloat("coinAmmountPerSection", true));
        EngineHost.Run(6f);
        Assert.Contains("GoogleAnalyticsV4 hit: screen 'GameScreen'", TestKit.Log.ToString());

        TestKit.Start();
        Assert.Equal(exp, PlayerPrefs.GetString("GTM_EXP_ID"));
        Assert.Equal(exp, GoogleTagManagerPlugin.Instance.GetValueFromDataLayer("expID"));
        Assert.Equal("False", GoogleTagManagerPlugin.Instance.GetValueFromDataLayer("IsNewPlayer"));
    }

    // A candidate without a variation gives an empty expKey: the next one is fetched afresh, and
    // the id that gave the key is stored and pushed as expID on the next launch.
    [Fact]
    public void TheIdOfTheFirstCandidateWithAnExpKeyIsKept()
    {
        TestKit.StartNew();
        string container = Path.Combine(Application.persistentDataPath, "gtm_test");
        File.WriteAllText(container + ".json", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "gtm_default.json"))
            .Replace("1-1;2-1;", "3-1;1-1;").Replace("'expKey': '1'", "'expKey': 'blue', 'coinAmmountPerSection': '30'"));
        GameObject prefab = new GameObject("GTMOtherContainer");
        EngineHost.MarkPrefab(prefab);
        prefab.AddComponent<GoogleTagManagerPlugin>().binaryContainerName = container;
        for (int i = 0; i < 10; i++)
        {
            PlayerPrefs.DeleteKey("GTM_EXP_ID");
            UnityEngine.Object.Instantiate(prefab);
            Assert.Equal("1", PlayerPrefs.GetString("GTM_EXP_ID"));
        }
        GoogleTagManagerPlugin next = UnityEngine.Object.Instantiate(prefab).GetComponent<GoogleTagManagerPlugin>();
        Assert.Equal(30f, next.GetFloat("coinAmmountPerSection"));
    }

    // "id-weight;" pairs expand to that many copies of each id, shuffled.
    [Fact]
    public void ExperimentWeightsExpandToAShuffledIdList()
    {
        TestKit.StartNew();
        Assert.Equal(new[] { 1, 1, 3 }, ExpIds("1-2;3-1;").OrderBy(i => i));
        Assert.Equal(new[] { 5 }, ExpIds("5-1"));
        Assert.Empty(ExpIds(""));
        Assert.Empty(ExpIds("4-0;"));
        Assert.Equal(2, Enumerable.Range(0, 50).Select(i => ExpIds("1-1;2-1;")[0]).Distinct().Count());
        Assert.IsType<FormatException>(Assert.Throws<TargetInvocationException>(() => ExpIds("x-1;")).InnerException);
    }

    private static List<int> ExpIds(string weights)
    {
        MethodInfo method = typeof(GoogleTagManagerPlugin).GetMethod("GetExpIDList", BindingFlags.Instance | BindingFlags.NonPublic);
        return (List<int>)method.Invoke(GoogleTagManagerPlugin.Instance, new object[] { weights });
    }

    // Constants, each value of a collection, and the first variation of an experiment; a reload
    // replaces the values, an empty file keeps them.
    [Fact]
    public void LoaderFillsEditorValuesFromAnExportedContainer()
    {
        TestKit.StartNew();
        GameObject go = new GameObject("GTMEditor");
        GoogleTagEditorMode editor = go.AddComponent<GoogleTagEditorMode>();
        editor.editorValues = new List<GoogleTagEditorMode.Value>();
        editor.jsonFile = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "gtm_default.json")));
        GTMLoaderJSON loader = go.AddComponent<GTMLoaderJSON>();
        loader.Reload();
        loader.Reload();
        Func<string, string> value = key => editor.editorValues.First(v => v.key == key).value;
        Assert.Equal("180", value("interstitialBetweenTime"));
        Assert.Equal("15000", value("ShipPrice-FourthShip"));
        Assert.Equal("1", value("expKey"));
        Assert.Equal("1-1;2-1;", value("ExperimentWeights"));
        int count = editor.editorValues.Count;
        Assert.Equal(1, editor.editorValues.Count(v => v.key == "expKey"));

        editor.jsonFile = new TextAsset("");
        loader.Reload();
        Assert.Equal(count, editor.editorValues.Count);
    }

    // The first known network in the name wins; an unknown one is logged under its own name.
    [Fact]
    public void MediationCallbacksAreLoggedPerNetwork()
    {
        TestKit.StartNew();
        ISCrimsonEvents events = UnityEngine.Object.FindObjectOfType<ISCrimsonEvents>();
        int before = MicroAnalytics.LoggedEvents.Count;
        events.OnRewardStatus("AdMob||1||0");
        events.OnStaticClicked("FacebookAdapter");
        events.OnRewardShow("vungle_admob");
        events.OnRewardClosed("MyNetwork");
        Assert.Equal(new[]
        {
            "MediationTest | IronSource_Rewarded_Admob | RewardStatus | Loaded=1, Notloaded=0",
            "MediationTest | IronSource_Interstitial_Facebook | Clicked",
            "MediationTest | IronSource_Rewarded_Admob | ShowVideo",
            "MediationTest | IronSource_Rewarded_MyNetwork | Closed",
        }, MicroAnalytics.LoggedEvents.Skip(before));
    }
}
