/// <summary>
/// Process-wide flag telling whether the interactive ad was watched in this run.
/// </summary>
public static class LoadingStaticVariable
{

    public static bool wasInteractiveAdWatched = false;
}
