/*
 * Pools copies of one prefab under a holder object with two child transforms. Which child an
 * object is parented to records whether it is free or taken, so no separate flag exists. The
 * constructor pre-creates inactive copies under the deactive holder. GetObject moves the first
 * free copy to the active holder and enables it, and ReturnObject moves it back, recentres it and
 * disables it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectsContainer {
	public Transform activeObjectsContainer;
	public Transform deactiveObjectsContainer;

	public GameObject container;
	public GameObject prefab;

	public List<GameObject> objects;
	/// <summary>
	/// This is read only by fill during the constructor, so changing it afterwards does not change
	/// the initial copy count.
	/// </summary>
	public int defaultObjectsCopy = 20;

	public ObjectsContainer(GameObject original, GameObject parent){
		prefab = original;
		container = new GameObject (prefab.name + "_Container");
		container.transform.parent = parent.transform;

		activeObjectsContainer = new GameObject ("activeObjects").transform;
		deactiveObjectsContainer = new GameObject ("deactiveObjects").transform;

		activeObjectsContainer.parent = container.transform;
		deactiveObjectsContainer.parent = container.transform;

		createTable ();
		fill ();
	}

	private void createTable(){
		objects = new List<GameObject> ();
	}

	private void fill(){
		for (int i = 0; i < defaultObjectsCopy; i++) {
			objects.Add (Object.Instantiate (prefab, Vector3.zero, Quaternion.identity));
			objects [i].transform.parent = deactiveObjectsContainer;
			objects [i].SetActive (false);
		}
	}

	public GameObject GetObject(){
		GameObject result;

		result = findFreeObject ();

		result.SetActive (true);
		return result;
	}
        
	public T GetObjectAs<T>(GameObject prefab) where T: Component{
		return GetObject ().GetComponent<T> ();
	}

	public void ReturnObject(GameObject obj){
		obj.transform.parent = deactiveObjectsContainer;
		obj.transform.position = Vector3.zero;
		obj.SetActive (false);
	}

	/// <summary>
	/// An object counts as free only while parented to deactiveObjectsContainer. A taken object
	/// that is reparented elsewhere, such as under a spawn point, still counts as taken until
	/// ReturnObject.
	/// </summary>
	private GameObject findFreeObject(){
		for (int i = 0; i < objects.Count; i++) {
			if (objects [i].transform.parent == deactiveObjectsContainer) {
				objects [i].transform.parent = activeObjectsContainer;
				return objects [i];
			}
		}
		// When every copy is taken, the pool grows by one. The new copy is parented to neither
		// holder, so it only becomes reusable after its first ReturnObject.
		objects.Add (Object.Instantiate (prefab, Vector3.zero, Quaternion.identity));
		return objects [objects.Count - 1];
	}
}
