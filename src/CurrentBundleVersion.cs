/// <summary>
/// The bundle version of this build, taken from the game assembly's version.
/// </summary>
public static class CurrentBundleVersion
{
    public static readonly string version = typeof(CurrentBundleVersion).Assembly.GetName().Version.ToString(3);
}
