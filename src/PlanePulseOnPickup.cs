using System.Collections;
using UnityEngine;

/// <summary>
/// On a pickup, the ground material (shared by the sections' planes) goes to the pickup's colour
/// and back to its own over pulseTime.
/// </summary>
public class PlanePulseOnPickup : MonoBehaviour
{
    public Material planeMaterial;
    [Tooltip("Length of one pulse - in seconds")]
    public float pulseTime = 0.4f;

    private Color groundColor;
    private Color pulseColor;

    private void Awake()
    {
        groundColor = planeMaterial.color;
    }

    public void PulseToColor(Color color)
    {
        pulseColor = color;
        StopCoroutine("Pulse");
        StartCoroutine("Pulse");
    }

    private IEnumerator Pulse()
    {
        for (float time = 0f; time < pulseTime; time += Time.deltaTime)
        {
            // Rises to the pickup colour at half the pulse and falls back by its end.
            float phase = 1f - Mathf.Abs(time / pulseTime * 2f - 1f);
            planeMaterial.color = Color.Lerp(groundColor, pulseColor, phase);
            yield return null;
        }
        planeMaterial.color = groundColor;
    }
}
