/// <summary>
/// Remote-config values, read from the tag-manager container (cached there for an hour or so).
/// </summary>
public static class Parameters
{
    public static float coinAmmountPerSection
    {
        get { return Singleton<GoogleTagManagerPlugin>.Instance.GetFloat("coinAmmountPerSection"); }
    }

    /// <summary>
    /// Seconds after install before the first interstitial.
    /// </summary>
    public static double interstitialFromInstallTime
    {
        get { return Singleton<GoogleTagManagerPlugin>.Instance.GetDouble("interstitialFromInstallTime"); }
    }

    /// <summary>
    /// Seconds between two interstitials.
    /// </summary>
    public static double interstitialBetweenTime
    {
        get { return Singleton<GoogleTagManagerPlugin>.Instance.GetDouble("interstitialBetweenTime"); }
    }

    /// <summary>
    /// Comma-separated country codes that get the interactive-ad scene.
    /// </summary>
    public static string interactiveAdCountries
    {
        get { return Singleton<GoogleTagManagerPlugin>.Instance.GetString("interactiveAdCountries"); }
    }

    /// <summary>
    /// Base address of the cross-promotion folders.
    /// </summary>
    public static string CrossPromoLink
    {
        get { return Singleton<GoogleTagManagerPlugin>.Instance.GetString("CrossPromoLink"); }
    }
}
