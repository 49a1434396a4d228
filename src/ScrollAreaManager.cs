using UnityEngine;
using System.Collections.Generic;

public class ScrollAreaManager : MonoBehaviour {

	/// <summary>
	/// Canvas component, REMEMBER: this component must be set in the Unity editor.
	/// </summary>
	public Canvas canvas;

	/// <summary>
	/// List of receiver which are the children components.
	/// </summary>
	private List<ScrollAreaReceiver> scrollAreaReceiverList;

	/// <summary>
	/// RoundedScroll.
	/// </summary>
	private RoundedScroll roundedScroll;
	
	/// <summary>
	/// Scroll's input.
	/// </summary>
	private ScrollAreaInput scrollAreaInput;

	/// <summary>
	/// Last position in the previous frame.
	/// </summary>
	private Vector2 lastPosition;

	/// <summary>
	/// Position, it can be represent by the mouse position in PC or by the touch position in mobile.
	/// </summary>
	private Vector2 position;
	
	/// <summary>
	/// Fake position, when input now (mouse or touch) is not tracking this will be the position that
	///  you will be getting.
	///  <para>Don't worry, it doesn't have to be that value, I should create an other variable
	///		to have this info.</para>
	/// </summary>
	private Vector2 fakePosition;

	/// <summary>
	/// Velocities.
	/// </summary>
	private Vector2 lastPositiveTouchVelocity, velocity;

	/// <summary>
	/// Touch count
	/// </summary>
	private	int touchCount, lastTouchCount;

	/// <summary>
	/// The input started
	/// </summary>
	private bool inputStarted;

	/// <summary>
	/// The input ended.
	/// </summary>
	private bool inputEnded;

	/// <summary>
	/// The input now.
	/// </summary>
	private bool inputNow;

	/// <summary>
	/// If the input is made by touch.
	/// </summary>
	private bool touchInput;

	/// <summary>
	/// Enabled.
	/// </summary>
	private bool enabled = true;

	void Awake(){
		// Used as an off-screen marker for "no touch"; MoveDetection skips any frame where the
		// current or last position equals it.
		fakePosition			= new Vector2(-100, -200);

		scrollAreaReceiverList	= new List<ScrollAreaReceiver>();
		roundedScroll			= FindObjectOfType<RoundedScroll>();
		scrollAreaInput			= GetComponent<ScrollAreaInput>();

		for(int i = 0; i < transform.childCount; i++){
			scrollAreaReceiverList.Add(transform.GetChild(i).GetComponent<ScrollAreaReceiver>());
		}
	}
	
	void Update () {
		if(!enabled)
			return;

		// Only touch input is polled here; PCInput is not called from anywhere shown.
		TouchInput();

		if(inputStarted){
			roundedScroll.SetSnapEnabled(false);
			// On press, snapping and the scroll's leftover speed are cleared so the finger takes
			// full control.
			roundedScroll.SetVelocity(0);
			velocity = Vector2.zero;
		}

		if(inputEnded){
			roundedScroll.SetSnapEnabled(true);

			// On touch release, the last frame's movement velocity becomes the fling velocity.
			if(touchInput)
				velocity = lastPositiveTouchVelocity;

			velocity = velocity * 0.01f;

			// The axes are added together because each receiver passes only its allowed axes, with
			// a reflected axis flipping the sign.
			roundedScroll.SetVelocity(velocity.x + velocity.y);
			velocity = Vector2.zero;
			position = fakePosition;
		}

		if(inputNow){
			MoveDetection();
		}
	}

	/// <summary>
	/// Retrieves the input in PC mode.
	/// </summary>
	private void PCInput(){
		inputStarted	= Input.GetMouseButtonDown(0);
		inputEnded		= Input.GetMouseButtonUp(0);
		inputNow		= Input.GetMouseButton(0);

		lastPosition	= position;
		position		= inputNow ? (Vector2)Input.mousePosition : fakePosition;

		touchInput		= false;
	}

	/// <summary>
	/// Retrieves the input in mobile mode.
	/// </summary>
	private void TouchInput(){
		inputStarted	= TouchStarted();
		inputEnded		= TouchEnded();
		inputNow		= TouchNow();

		//Ver Unity: Input.GetTouch doc.
		position		= TouchNow() ? Input.touches[0].position : fakePosition;

		touchInput		= true;
	}

	/// <summary>
	/// Gets the position.
	/// </summary>
	/// <returns>The position.</returns>
	public Vector2 GetPosition(){
		// Returns the mouse position even for touch input; ScrollAreaInput uses this value for its
		// tap start and end points.
		return (Vector2)Input.mousePosition;
	}

	/// <summary>
	/// Detects the movement.
	/// </summary>
	private void MoveDetection(){
		ScrollAreaReceiver receiver = GetReceiver(position);

		// Needs a receiver, a real position this frame and a real one last frame, so the first
		// frame of a drag never produces a jump.
		if(receiver == null || position == fakePosition || lastPosition == fakePosition)
			return;

		if(touchInput){
			// A DPI of 0 counts as the reference, so the factor becomes 1.
			float dpiFactor				= GameManager.ReferenceDPI / (Screen.dpi != 0 ? Screen.dpi : GameManager.ReferenceDPI);
			Debug.Log(dpiFactor);
			velocity					= TouchNow() ?	Input.touches[0].deltaPosition * dpiFactor * 10f: Vector2.zero;
		}
		
		else{
			velocity					= position - lastPosition;
		}

		velocity						*= 0.95f;
		velocity						= receiver.GetTransformedVelocity(velocity);

		lastPositiveTouchVelocity		= velocity;

		roundedScroll.MoveScroll(velocity.x, velocity.y);
	}

	/// <summary>
	/// Gets the selected receiver.
	/// </summary>
	/// <returns>The receiver.</returns>
	/// <param name="position">Position.</param>
	private ScrollAreaReceiver GetReceiver(Vector2 position){

		foreach(ScrollAreaReceiver item in scrollAreaReceiverList){
			RectTransform rect		= item.GetComponent<RectTransform>();

			// The receiver's area comes only from its anchors, scaled to screen pixels; offsets
			// and pivot are ignored.
			Vector3 center			= new Vector3((rect.anchorMin.x + rect.anchorMax.x) / 2, (rect.anchorMin.y + rect.anchorMax.y) / 2, 0);
			Vector3 size			= new Vector3(rect.anchorMax.x - rect.anchorMin.x, rect.anchorMax.y - rect.anchorMin.y, 0);

			center.x				*= Screen.width;
			size.x					*= Screen.width;

			center.y				*= Screen.height;
			size.y					*= Screen.height;

			// The first matching receiver in child order wins where areas overlap.
			if(new Bounds(center, size).Contains(position)){
				return item;
			}
		}

		return null;
	}

	/// <summary>
	/// Determines if the touch has been began.
	/// </summary>
	/// <returns><c>true</c> if began touch; otherwise, <c>false</c>.</returns>
	public bool TouchStarted(){
		return TouchNow() ? Input.touches[0].phase == TouchPhase.Began : false;
	}

	/// <summary>
	/// Determines if the touch has been ended.
	/// </summary>
	/// <returns><c>true</c> if ended touch; otherwise, <c>false</c>.</returns>
	public bool TouchEnded(){
		// Touch end is only seen while touchCount is still above 0 during the frame the touch
		// ends.
		return TouchNow() ? Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled : false;
	}

	/// <summary>
	/// Determines if the touch is done.
	/// </summary>
	/// <returns><c>true</c> if is touching; otherwise, <c>false</c>.</returns>
	public bool TouchNow(){
		return Input.touchCount > 0;
	}

	public void SetEnabled(bool value){
		enabled = value;

		if(scrollAreaInput != null){
			// Switches the companion input component on and off along with this one.
			scrollAreaInput.enabled = value;
		}
	}

	public bool GetInputStarted(){
		return inputStarted;
	}

	public bool GetInputEnded(){
		return inputEnded;
	}

	public bool GetInputNow(){
		return inputNow;
	}
}
