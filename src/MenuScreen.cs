using UnityEngine;

/// <summary>
/// A screen of the menu (e.g. the store's hint): shown by activating its object, so callers read
/// gameObject.activeInHierarchy. The first commit calls no member of its own.
/// </summary>
public class MenuScreen : MonoBehaviour
{
}
