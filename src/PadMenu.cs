using UnityEngine;

/// <summary>
/// Marks the in-game menu that a pad drives (PlayerInput.GameMenu). The first commit calls no
/// member of its own.
/// </summary>
public class PadMenu : MonoBehaviour
{
}
