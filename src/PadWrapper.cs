using UnityEngine;

/// <summary>
/// Holds the pad for pad button scripts (PadButtonClick.pw). The first commit calls no member of
/// its own.
/// </summary>
public class PadWrapper : MonoBehaviour
{
}
