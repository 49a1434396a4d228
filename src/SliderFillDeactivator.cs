/*
 * After each frame's updates, a value under turnOffValue is snapped to zero with a transparent
 * fill; otherwise the fill is white.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class SliderFillDeactivator : MonoBehaviour {

	public float turnOffValue;
	private Image fill;
	private Slider slider;

	void Awake(){
		slider	= GetComponent<Slider>();
		fill	= slider.fillRect.GetComponent<Image>();
	}

	void LateUpdate(){
		if(slider.value < turnOffValue){
			fill.color	= new Color(0, 0, 0, 0);
			slider.value = 0;
		}
		else{
			fill.color	= Color.white;
		}
	}
}
