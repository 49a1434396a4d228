using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(ScrollAreaManager))]
public class ScrollAreaInput : MonoBehaviour {

	/// <summary>
	/// Canvas component, is auto finded.
	/// </summary>
	private Canvas canvas;

	/// <summary>
	/// Manager component.
	/// </summary>
	private ScrollAreaManager manager;

	/// <summary>
	/// RoundedScroll.
	/// </summary>
	private RoundedScroll roundedScroll;

	/// <summary>
	/// Ignore's list where the scroll won't make any effect.
	///  <para>REMEMBER: this value is set up in the Unity editor.</para>
	/// </summary>
	public List<RectTransform> ignoreList;

	/// <summary>
	/// Start position.
	/// </summary>
	private Vector2 startPosition;

	/// <summary>
	/// End position.
	/// </summary>
	private Vector2 endPosition;

	/// <summary>
	/// <para>The maximum offset where the item will be selected if the item released is in this area
	///		 No mather if the item that was pressed was this or other</para>
	/// <para>REMEMBER: this value is set up in the Unity editor.</para>
	/// </summary>
	public float clickMaxOffset = 10;

	void Awake(){
		canvas			= FindObjectOfType<Canvas>();
		manager			= GetComponent<ScrollAreaManager>();
		roundedScroll	= FindObjectOfType<RoundedScroll>();
	}
	
	void Update () {

		if(manager.GetInputStarted()){
			startPosition = manager.GetPosition();
		}

		if(manager.GetInputEnded()){
			endPosition = manager.GetPosition();
			CheckItemClicked();
		}
	}

	/// <summary>
	/// Checks the item clicked.
	/// </summary>
	private void CheckItemClicked(){

		// The tap threshold is scaled by the screen DPI over the reference DPI, so it grows with
		// density; a DPI of 0 counts as the reference, so the factor becomes 1.
		if(Vector2.Distance(startPosition, endPosition) < clickMaxOffset * ((Screen.dpi != 0 ? Screen.dpi : GameManager.ReferenceDPI) / GameManager.ReferenceDPI)){
			ItemClicked();
		}
	}

	/// <summary>
	/// Set the endPosition how the target of the snap.
	/// </summary>
	private void ItemClicked(){

		if(IntersectsIgnoreArea())
			return;

		roundedScroll.SetSnapTarget(endPosition);
	}

	private bool IntersectsIgnoreArea(){

		bool intersect = false;

		foreach(RectTransform ignoreRect in ignoreList){
			// The camera is read from the canvas object; each ignore rect is tested against the
			// release point only.
			if(RectTransformUtility.RectangleContainsScreenPoint(ignoreRect, endPosition, canvas.GetComponent<Camera>())){
				intersect = true;
				return intersect;
			}
		}

		return intersect;
	}
}
