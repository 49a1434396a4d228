/*
 * Picks the scene to load after startup by waiting for two asynchronous answers: a native check of
 * whether a package is installed, and a country check. Each handler records its result,
 * unsubscribes itself and raises a flag. Update waits for both flags, then chooses the interactive
 * ad scene or the main game scene.
 */
using SA.Common.Base;
using UnityEngine;
using UnityEngineInternal;

public class LoadingSceneManager : MonoBehaviour
{
    private static bool analyticsInited = false;

    public string interactiveAdSceneName;
    public string MainGameScene;

    public UrlCountryChecker countryChecker;
    private bool racerInstalled;
    private bool isChecked;
    private bool isCountryChecked;
    private bool isCountryAllowed;

    public string appPackage = "com.company.example";


    void Awake()
    {
        if (!analyticsInited)
        {
            analyticsInited = true;
        }
        
    }
    
    void Start()
    {
        // Handlers are subscribed before the check starts, so a result raised during the call
        // still reaches them.
        AndroidNativeUtility.OnPackageCheckResult += OnPackageCheckResult;
        countryChecker.OnCountryLoaded += OnCountryCheckerResult;
        AndroidNativeUtility.Instance.CheckIsPackageInstalled(appPackage);
    }
    
    void Update()
    {
        if (isChecked && isCountryChecked)
        {
            string loadScene;
            // The installed state is read from prefs, so one successful check keeps it set on
            // later launches even if a later check fails.
            bool installed = PlayerPrefs.GetInt("WasInstalled-" + appPackage, 0) == 1;

            var hasTv = PlayerPrefs.HasKey("isAndroidTV");

            // The ad scene is chosen only when no TV key is stored, no ad was watched this run,
            // the package was never seen installed and the country is allowed.
            bool isInteractiveScene = !hasTv && !LoadingStaticVariable.wasInteractiveAdWatched &&
                                      !installed && isCountryAllowed;

            if (isInteractiveScene)
            {
                loadScene = interactiveAdSceneName;
            }
            else
            {
                loadScene = MainGameScene;
            }
            
            
            Application.LoadLevel(loadScene);
        }

    }
    
   
    private void OnPackageCheckResult(AN_PackageCheckResult res)
    {

        if (res.IsSucceeded)
        {
            PlayerPrefs.SetInt("WasInstalled-" + appPackage, 1);
        }

        AndroidNativeUtility.OnPackageCheckResult -= OnPackageCheckResult;
        isChecked = true;
    }

    private void OnCountryCheckerResult(bool result)
    {
        isCountryAllowed = result;
        countryChecker.OnCountryLoaded -= OnCountryCheckerResult;
        isCountryChecked = true;
    }
}
