using UnityEngine;

/// <summary>
/// A screen of the menu (e.g. the store's hint): shown by activating its object, so callers read
/// gameObject.activeInHierarchy.
/// </summary>
public class MenuScreen : MonoBehaviour
{
}
