/*
 * Declares an inspector flag, m_destroyGameObject, and runs nothing when the component is enabled.
 */
using UnityEngine;

public class IOSGraphicsDeactivate : MonoBehaviour
{
	public bool m_destroyGameObject;

	private void OnEnable()
	{
	}
}
