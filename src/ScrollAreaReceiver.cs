using UnityEngine;

/// <summary>
/// Scroll area receiver, which I named it like this cuz the scroll area is a square, the receiver
///  was the nearest "free of confusion" word that I could say.
///  IMPORTANT: The receiver MUST have a RectTransform.
/// </summary>
public class ScrollAreaReceiver : MonoBehaviour {

	/// <summary>
	/// Axis in x value such as the final velocity will be charged by this.
	/// </summary>
	public bool xAxis;

	/// <summary>
	/// Axis in y value such as the final velocity will be charged by this.
	/// </summary>
	public bool yAxis;

	/// <summary>
	/// Reflect value in x axis such as the final velocity will be reflected by this.
	/// </summary>
	public bool reflectX;

	/// <summary>
	/// Reflect value in y axis such as the final velocity will be reflected by this.
	/// </summary>
	public bool reflectY;

	/// <summary>
	/// Gets the transformed velocity by axis and reflects.
	/// </summary>
	/// <returns>The transformed velocity.</returns>
	/// <param name="velocity">Velocity.</param>
	public Vector2 GetTransformedVelocity(Vector2 velocity){

		// A disabled axis contributes zero; reflection is applied after that masking.
		float x						= xAxis ? velocity.x : 0;
		float y						= yAxis ? velocity.y : 0;

		x							= reflectX ? -x : x;
		y							= reflectY ? -y : y;

		return new Vector2(x, y);
	}
}
