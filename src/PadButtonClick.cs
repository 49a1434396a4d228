using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stores a task and pad references; Start only zeroes counter and Update does nothing.
/// </summary>
public class PadButtonClick : MonoBehaviour {

	public enum taskEnum
	{
		start,
		pause,
		store,
		toggleMusic,
		toggleSound
	};

	public taskEnum task;
	public PadController padC;
	public ControllerButtons button;
	public PadWrapper pw;
	private float counter;

	// Use this for initialization
	void Start () {
	    counter = 0;
	}
	
	// Update is called once per frame
	void Update () {

	}
}
