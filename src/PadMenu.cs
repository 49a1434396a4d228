using UnityEngine;

/// <summary>
/// Marks the in-game menu that a pad drives (PlayerInput.GameMenu).
/// </summary>
public class PadMenu : MonoBehaviour
{
}
