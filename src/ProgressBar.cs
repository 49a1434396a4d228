/*
 * Draws a row of slice images, each with a larger shadow copy behind it, and colors them by range.
 * Slices from min to the bought count get the bought color, the rest up to max get the available
 * color, and any past max get the locked color. Ranges are 1-based and are set through SetMinMax
 * and SetBought.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour {

	public Color boughtColor;
	public Color availableColor;
	public Color lockedColor;

	public int maxSliceQuantity;
	public float spacing;

	public GameObject slicePrefab;

	private List<Image> sliceList;

	private int minSlice;
	private int maxSlice;
	private int boughtSlice;

	void Awake(){

		sliceList = new List<Image>();

		float offset = -GetComponent<RectTransform>().sizeDelta.x / 2;

		for(int i = 0; i < maxSliceQuantity; i++){

			// The shadow is spawned first so it draws behind its slice, shifted 2 units left and
			// up and scaled to 1.1.
			GameObject shadowObj = SpawnSlice(offset - 2, 2);
			shadowObj.GetComponent<Image>().color = lockedColor;
			float shadowScale = 1.1f;
			shadowObj.transform.localScale = new Vector3(shadowScale, shadowScale, shadowScale);

			GameObject slice = SpawnSlice(offset, 0);
			sliceList.Add(slice.GetComponent<Image>());

			offset += spacing;
		}

		// Takes effect only if SetMinMax has already set a range containing 5.
		SetBought(5);
	}

	void Start(){	
		Refresh();
	}

	private GameObject SpawnSlice(float posOffsetX, float posOffsetY){
		GameObject obj = Instantiate(slicePrefab);
		obj.transform.SetParent(transform);
		obj.transform.localScale	= new Vector3(1,1,1);
		obj.transform.localPosition	= Vector3.zero;
		Vector3 pos					= obj.transform.localPosition;
		pos.x						+= posOffsetX;
		pos.y						+= posOffsetY;
		obj.transform.localPosition = pos;
		return obj;
	}

	private void Refresh(){
		
		SetColorToItems(lockedColor,	maxSlice + 1,	maxSliceQuantity);
		SetColorToItems(boughtColor,	minSlice,		boughtSlice);
		SetColorToItems(availableColor,	boughtSlice + 1,maxSlice);
	}

	private void SetColorToItems(Color color, int from, int to){
		// Turns 1-based bounds into indexes: from 2 to 4 paints indexes 1 to 3, and a from of 0
		// skips index -1.
		for(int i = from - 1; i < to; i++){
			if(i == -1)
				continue;
			sliceList[i].color = color;
		}
	}

	public void SetMinMax(int min, int max){
		minSlice = min;
		maxSlice = max;
		boughtSlice = min;
	}

	public void SetBought(int bought){
		if(bought > maxSlice || bought < minSlice)
			return;
		boughtSlice = bought;
		Refresh();
	}

}
