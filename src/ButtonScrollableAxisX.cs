/*
 * Tells a tap apart from a horizontal swipe on the shop scroll. StartDrag must run before EndDrag,
 * since each stores a pointer position. A release within tolerateDistance pixels of the press
 * counts as a tap. A tap inside the closest item clicks it, and a tap inside any other listed item
 * makes that item the snap target.
 */
using UnityEngine;

public class ButtonScrollableAxisX : MonoBehaviour {
    public float tolerateDistance;

    Vector2 startPos, endPos;
    ShopScroll shopScroll;

	void Start () {
		shopScroll = GetComponent<ShopScroll> ();
        // Converts the inspector value from reference-width pixels to this screen's pixels, so the
        // tap threshold covers the same share of the width on any screen.
        tolerateDistance *= Screen.width/GameManager.ReferenceResoultion.x;
	}

    public void StartDrag()
    {
        startPos = Input.mousePosition;
    }

    public void EndDrag()
    {
        endPos = Input.mousePosition;

        float deltaX = Mathf.Abs(startPos.x - endPos.x);

        if (deltaX < tolerateDistance)
        {
			WorldItemInteraction closestItem = shopScroll.GetClosestItem ().GetComponent<WorldItemInteraction> ();

			if (GetRectBounds (closestItem.GetComponent<RectTransform> ()).Contains (endPos)) {
                closestItem.Clicked();
			} else {
			    foreach (var item in shopScroll.GetItemList())
			    {
				    if (GetRectBounds(item).Contains(endPos))
				    {
					    shopScroll.SetSnapTarget(item);
					    return;
				    }
			    }
			}
        }
    }

    /// <summary>
    /// Builds a box centred on the rect's position with the rect's size, so the pointer position
    /// can be point-tested against it.
    /// </summary>
    Bounds GetRectBounds(RectTransform rectTransform){
		return new Bounds (rectTransform.position, rectTransform.sizeDelta);
    }
}
