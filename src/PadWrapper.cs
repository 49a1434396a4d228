using UnityEngine;

/// <summary>
/// Holds the pad for pad button scripts (PadButtonClick.pw).
/// </summary>
public class PadWrapper : MonoBehaviour
{
}
