using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class wraps around objects and allows to reuse them instead of creating new ones each time in order to prevent memory fragmentation
/// </summary>
public class ObjectsContainer {
    private GameObject _prefab;
    private GameObject _owner;

    private List<GameObject> _spawnedObjects;
    private List<GameObject> _unusedPowerUps;


    public ObjectsContainer(GameObject prefab, GameObject owner) {
        _prefab = prefab;
        _owner = owner;

        _spawnedObjects = new List<GameObject>();
        _unusedPowerUps = new List<GameObject>();
    }


    public GameObject GetObject() {
        GameObject obj;

        if (_unusedPowerUps.Count > 0) {
            obj = _unusedPowerUps[0];
            _unusedPowerUps.Remove(obj);

            switchPowerUp(obj, true);
        } else {
            obj = GameObject.Instantiate(_prefab);
            _spawnedObjects.Add(obj);
        }

        obj.transform.parent = null;

        return obj;
    }

    public void ReturnObject(GameObject obj){
        _unusedPowerUps.Add(obj);

        switchPowerUp(obj, false);
    }

    private void switchPowerUp(GameObject pwrUp, bool b){
        pwrUp.transform.localScale = new Vector3(1, 1, 1);
        pwrUp.SetActive(b);
        pwrUp.transform.parent = _owner.transform;
    }
}
