/*
 * Measures a level block from two marker transforms, length along z and width along x, and finds
 * its child named Plane.
 */
using UnityEngine;

public class BlockDetails : MonoBehaviour {
	public int id;
	public Transform StartLeft;
	public Transform EndRight;
	public float GetLength()
	{
		return (Mathf.Abs(EndRight.position.z - StartLeft.position.z));
	}
	public float GetWidth()
	{
		return (Mathf.Abs(EndRight.position.x - StartLeft.position.x));
	}
	public GameObject GetPlane(){
		/* Returns the levels plane*/
		GameObject plane = transform.Find ("Plane").gameObject;
		return plane;
	}

}
