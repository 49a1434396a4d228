/*
 * Exposes webIconOnClik for a UI click event and keeps a GameManager reference.
 */
using UnityEngine;

public class WebPlayerIconGR : MonoBehaviour {

    public GameManager gameManager;

    void Start () {
		
	}
	
	void Update () {
        
	}

    public void webIconOnClik(){
	}
}
