/*
 * Runs the continue-offer countdown. Each enable refills a slider and starts the Timer coroutine,
 * which drains it over m_continueTime seconds and then resigns through the game manager. If the
 * player picks a ready reward ad first, AdAdapter's finish callback decides between continuing and
 * resigning.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

public class ContinueScreenTest : MonoBehaviour
{
    public GameManager gameManager;

    private AdAdapter adAdapter;

    public Slider slider;

    public float m_continueTime = 10f;
    public float m_delayAtStart = 1f;

    /// <summary>
    /// Starts true so the first OnEnable skips the display analytics event, and every later enable
    /// logs it.
    /// </summary>
    private bool isInitializeEnable = true;

    private void Awake()
    {
        adAdapter = FindObjectOfType<AdAdapter>();
    }

    private void OnEnable()
    {
        if (isInitializeEnable == false)
        {
            Singleton<GoogleAnalytics>.Instance.p_googleAnalytics.LogEvent(
            "ContinueVideoDisplay:",
            "ContinueVideoDisplay:",
            "ContinueVideoDisplay",
            1);
        }

        isInitializeEnable = false;

        slider.value = 1f;

        StartCoroutine("Timer");
    }

    private void OnDisable()
    {
        // Stopping by name matches the string-based StartCoroutine in OnEnable, so disabling the
        // screen halts the countdown.
        StopCoroutine("Timer");
    }

    private IEnumerator Timer()
    {
        yield return 0;
        yield return new WaitForSeconds(m_delayAtStart);

        var val = 1f;

        while (val >= slider.minValue)
        {
            // The fall does not depend on frame rate. With m_continueTime 10 the slider goes from
            // 1 to 0 in about 10 seconds after the start delay, and the loop exits on the first
            // value below minValue.
            val = val - Time.deltaTime / m_continueTime;

            slider.value = val;
            yield return 0;
        }

        CloseButtonClicked();
    }

    public void AdButtonClicked()
    {
        // With an ad ready, the countdown is stopped first so it cannot reach CloseButtonClicked
        // and resign while the ad is playing; without one it goes on.
        if (adAdapter.IsRewardAdReady())
        {
            StopCoroutine("Timer");
            adAdapter.ShowRewardAds(null, (isUserWatchedWholeAd) =>
            {
                // Both outcomes end the same way, because the login and CloseScreen calls run
                // after the branch.
                if (isUserWatchedWholeAd)
                {
                    Singleton<GoogleAnalytics>.Instance.p_googleAnalytics.LogEvent(
                        "ContinueVideoWached:",
                        "ContinueVideoWached:",
                        "ContinueVideoWached",
                        1);

                    gameManager.OnFullAdShowClick();
                }
                else
                {
                    gameManager.Resignation();
                }

                Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.Login();

                CloseScreen();
            });
        }
    }

    public void CloseButtonClicked()
    {
        gameManager.Resignation();

        CloseScreen();
    }

    private void CloseScreen()
    {
        StopCoroutine("Timer");
    }
}
