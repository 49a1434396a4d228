using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The world select scroll. The children of content are the worlds, laid out left to right; this
/// object's RectTransform is the touch area and its position the centre. A finger dragging inside
/// the area moves the worlds, and on release they settle with the nearest (or tapped) world at the
/// centre. Drag start and end are passed to ButtonScrollableAxisX on the same object, which turns
/// short drags into taps.
/// </summary>
public class ShopScroll : MonoBehaviour
{
    public RectTransform content;
    public float snapSpeed = 10f;

    private List<RectTransform> itemList;
    private RectTransform snapTarget;
    private RectTransform rectTransform;
    private ButtonScrollableAxisX buttonScrollable;
    private bool dragging;
    private float lastTouchX;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        buttonScrollable = GetComponent<ButtonScrollableAxisX>();

        itemList = new List<RectTransform>();
        foreach (Transform child in content)
        {
            itemList.Add(child.GetComponent<RectTransform>());
        }
    }

    void Update()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            if (!dragging && touch.phase == TouchPhase.Began && new Bounds(rectTransform.position, rectTransform.sizeDelta).Contains(touch.position))
            {
                dragging = true;
                snapTarget = null;
                lastTouchX = touch.position.x;
                buttonScrollable.StartDrag();
            }
            else if (dragging)
            {
                Scroll(touch.position.x - lastTouchX);
                lastTouchX = touch.position.x;

                if (touch.phase == TouchPhase.Ended)
                {
                    EndDrag();
                }
            }
        }
        else if (dragging)
        {
            EndDrag();
        }

        if (!dragging)
        {
            RectTransform target = snapTarget != null ? snapTarget : GetClosestItem();
            float distance = rectTransform.position.x - target.position.x;
            Scroll(Mathf.Abs(distance) < 0.5f ? distance : distance * Mathf.Min(1f, snapSpeed * Time.deltaTime));
        }
    }

    /// <summary>
    /// The nearest world is the snap target unless ButtonScrollableAxisX picks a tapped one.
    /// </summary>
    private void EndDrag()
    {
        dragging = false;
        snapTarget = GetClosestItem();
        buttonScrollable.EndDrag();
    }

    public RectTransform GetClosestItem()
    {
        RectTransform closest = itemList[0];
        foreach (RectTransform item in itemList)
        {
            if (GetDistance(item) < GetDistance(closest))
            {
                closest = item;
            }
        }
        return closest;
    }

    public List<RectTransform> GetItemList()
    {
        return itemList;
    }

    public void SetSnapTarget(RectTransform item)
    {
        snapTarget = item;
    }

    /// <summary>
    /// 0 when the closest world is centred, 1 when it is half way to its neighbour.
    /// </summary>
    public float GetDistanceFactorOfClosestItem()
    {
        float halfSpacing = Mathf.Abs(itemList[1].position.x - itemList[0].position.x) / 2;
        return GetDistance(GetClosestItem()) / halfSpacing;
    }

    private float GetDistance(RectTransform item)
    {
        return Mathf.Abs(item.position.x - rectTransform.position.x);
    }

    /// <summary>
    /// Moves the worlds along x, kept so that neither the first nor the last passes the centre.
    /// </summary>
    private void Scroll(float deltaX)
    {
        float centerX = rectTransform.position.x;
        float firstX = itemList[0].position.x + deltaX;
        float lastX = itemList[itemList.Count - 1].position.x + deltaX;

        if (firstX > centerX)
        {
            deltaX -= firstX - centerX;
        }
        else if (lastX < centerX)
        {
            deltaX += centerX - lastX;
        }

        content.position += new Vector3(deltaX, 0, 0);
    }
}
