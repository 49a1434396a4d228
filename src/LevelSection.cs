using UnityEngine;

/// <summary>
/// A stretch of a world's opening, placed under its LevelInfo. Length counts the sections it
/// spans; LevelInfo sums them to know when the opening is complete.
/// </summary>
public class LevelSection : MonoBehaviour
{
    public int Length = 1;
}
