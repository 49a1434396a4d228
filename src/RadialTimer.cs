using UnityEngine;
using UnityEngine.UI;

	/// <summary>
	/// Shows the power-up countdown: slides the timer in by an offset while a multiplier is
	/// running, and back out once it ends.
	/// </summary>
	public class RadialTimer : MonoBehaviour {
	public GameObject timer;
	private static float maxTimer = 0;
	public Vector3 offset;
	private PowerupManager pm;
	public GameObject[] multiplierIcon;
	float fill;
	bool visible = true;
	Vector3 positionActual;
	bool resetFraction = true;
	float fraction;
	PlayerCrash pc;
	public float speed;
	GameObject activeNow;
	bool disablePlz;

	void Start () {
		fill = timer.GetComponent<Image> ().fillAmount;
		pm = FindObjectOfType<PowerupManager> ();
		positionActual = transform.position;
		if (fraction<0)
			fraction = 0;
	}

	//sirve para que no se rompa el position actual al crashear
	void OnEnable()
	{
		pc = FindObjectOfType<PlayerCrash> ();
		if (fraction<0)
		fraction = 0;
	}

	// Update is called once per frame
	void Update () {
		//mueve el cronometro
		if (pm.actualTimerMultiplier>0 && !pc.isCrashed) {
			if(PowerupManager.GetCreditMultiplier()>1)
			{
				// Icons are indexed from multiplier 2, so multiplier m uses multiplierIcon[m-2];
				// the icon for the multiplier just below is turned off.
				multiplierIcon[(int)PowerupManager.GetCreditMultiplier()-2].SetActive(true);
				activeNow = multiplierIcon[(int)PowerupManager.GetCreditMultiplier()-2];
				if(PowerupManager.GetCreditMultiplier()>2)
				multiplierIcon[(int)PowerupManager.GetCreditMultiplier()-3].SetActive(false);
			}
			//fraccion de tiempo que tarda en mover el cronometro
			fraction = 0;
			//offset desde la posición actual
			Vector3 posOut = positionActual + offset * (Screen.height / GameManager.ReferenceResoultion.y);
				transform.position = Vector3.Lerp(transform.position, posOut, fraction += Time.deltaTime * speed);
				disablePlz = true;
			
				//mueve el timer al lugar de original una vez que termino
		} else {
			
			maxTimer = 0;
			fill = 0;
			fraction = 0;
			transform.position = Vector3.Lerp(transform.position, positionActual, fraction += Time.deltaTime * speed);
			if(PowerupManager.GetCreditMultiplier()>0&&activeNow!=null&&disablePlz)
			{
				activeNow.SetActive(false);
				disablePlz = false;
			}

		}
		// Read after both branches, so the fill always follows the PowerupManager's values unless
		// the reset below clears them.
		fill = pm.actualTimerMultiplier;
		maxTimer = pm.maxTimerMultiplier;


		//resetea al perder
		if (pc.isCrashed || GameManager.CurrentState == GameManager.GameState.MENU) {
			pm.actualTimerMultiplier = 0;
			pm.maxTimerMultiplier = 0;
			maxTimer = 0;
			fill = 0;
			if (fraction<0)
			fraction = 0;
		}
			timer.GetComponent<Image> ().fillAmount = maxTimer > 0 ? fill/maxTimer : 0;


	}
	}
