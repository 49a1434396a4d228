/*
 * Draws a blue sphere of radius 5 at this object's position in the editor's scene view.
 */
using UnityEngine;

public class EnergySpawnPoint : MonoBehaviour
{
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(transform.position, 5.0f);
    }
}
