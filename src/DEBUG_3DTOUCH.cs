/*
 * A debug panel that feeds the number typed in a text field into the player's pressureBoost on
 * Awake, steps it up or down by one per button press, and writes the new value back to the field.
 */
using UnityEngine;
using UnityEngine.UI;

// DEBUG SCRIPT
public class DEBUG_3DTOUCH : MonoBehaviour {

    public Text tex;
    public Text texSwitch;
    PlayerControl control;

    int cnt = -1;

	// Use this for initialization
	void Awake () {
        control = GameObject.FindObjectOfType<PlayerControl>();
        control.pressureBoost = float.Parse(tex.text);

        SwitchSteer();

    }
	
	public void Add () {
        float res = float.Parse(tex.text) + 1;
        control.pressureBoost = res;
        tex.text = res.ToString();
	}

    public void Sub()
    {
        float res = float.Parse(tex.text) - 1;
        control.pressureBoost = res;
        tex.text = res.ToString();
    }

    public void SwitchSteer()
    {
        cnt++;
    }
}
