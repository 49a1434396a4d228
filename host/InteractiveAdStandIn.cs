// Stand-in for the ad network's interactive ad scene: nothing is shown; the ad plays for a few
// seconds, then ends as the real one does, marked watched and back to the Loading scene.
using UnityEngine;

public class InteractiveAdStandIn : MonoBehaviour
{
    public const float PlayTime = 3f;

    void Start()
    {
        Debug.Log("[stand-in] interactive ad playing");
        Invoke("AdEnded", PlayTime);
    }

    private void AdEnded()
    {
        Debug.Log("[stand-in] interactive ad ended");
        LoadingStaticVariable.wasInteractiveAdWatched = true;
        Application.LoadLevel(Scenes.Loading);
    }
}
