/*
 * Keeps the first instance of each T alive across scene loads, and destroys the GameObject of any
 * later instance during Awake.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour 
{
	private static T _instance;

	public static T Instance {
		get {
			return _instance;
		}
	}

	public void Awake(){
		if (_instance != null) {
			Debug.Log ("Trying to create second instance of "+gameObject.name+" destroying the second");
			Destroy (gameObject);
			return;
		}

		DontDestroyOnLoad (gameObject);

        if (!(this is T))
        {
            Debug.LogError("Error type");
        }

		// Instance stays null until this Awake has run.
		_instance = gameObject.GetComponent<T> ();
		
		// Only the surviving instance reaches Awakened, so subclass setup belongs there.
		Awakened ();
	}
	protected virtual void Awakened(){}
}
