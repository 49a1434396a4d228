using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The ship store's scroll (the object named ContentScroll). Its children are the ships, laid out
/// left to right in ShipEnum order; its parent marks the centre. ScrollAreaManager moves it by
/// finger and flings it, and with snapping on it settles with the nearest (or chosen) ship at the
/// centre.
/// </summary>
public class RoundedScroll : MonoBehaviour
{
    [Tooltip("Scroll units per unit of MoveScroll input; ScrollAreaManager sends about 10 per finger pixel")]
    public float moveFactor = 0.1f;
    [Tooltip("Scroll units per second per unit of SetVelocity")]
    public float velocityFactor = 300f;
    [Tooltip("Velocity lost per second after a fling")]
    public float deceleration = 20f;
    public float snapSpeed = 10f;

    private List<RectTransform> itemList;
    private RectTransform snapTarget;
    private bool snapEnabled = true;
    private float velocity;

    void Awake()
    {
        itemList = new List<RectTransform>();
        foreach (Transform child in transform)
        {
            itemList.Add(child.GetComponent<RectTransform>());
        }
    }

    /// <summary>
    /// The store opens with the selected ship at the centre, so leaving it at once keeps that ship.
    /// </summary>
    void OnEnable()
    {
        GetShipToCenter(GameManager.ShipsInfo.selectedShip);
        Scroll(GetCenterX() - snapTarget.position.x);
    }

    void Update()
    {
        if (velocity != 0)
        {
            // A fling slows down and stops at either end; snapping waits until it has stopped.
            if (!Scroll(velocity * velocityFactor * Time.deltaTime))
            {
                velocity = 0;
            }
            velocity = Mathf.MoveTowards(velocity, 0, deceleration * Time.deltaTime);
        }
        else if (snapEnabled)
        {
            RectTransform target = snapTarget != null ? snapTarget : GetClosestCenterItem();
            float distance = GetCenterX() - target.position.x;
            Scroll(Mathf.Abs(distance) < 0.5f ? distance : distance * Mathf.Min(1f, snapSpeed * Time.deltaTime));
        }
    }

    /// <summary>
    /// The x and y parts are added: each ScrollAreaReceiver has already kept only its own axes.
    /// </summary>
    public void MoveScroll(float x, float y)
    {
        snapTarget = null;
        Scroll((x + y) * moveFactor);
    }

    public void SetVelocity(float value)
    {
        velocity = value;
    }

    /// <summary>
    /// Turned off while a finger holds the scroll; the finger drops any snap target.
    /// </summary>
    public void SetSnapEnabled(bool value)
    {
        snapEnabled = value;
        if (!value)
        {
            snapTarget = null;
        }
    }

    /// <summary>
    /// A tap: the ship under that screen point is brought to the centre. A tap on no ship changes
    /// nothing.
    /// </summary>
    public void SetSnapTarget(Vector2 screenPosition)
    {
        foreach (RectTransform item in itemList)
        {
            if (new Bounds(item.position, item.sizeDelta).Contains(screenPosition))
            {
                snapTarget = item;
                velocity = 0;
                return;
            }
        }
    }

    public void GetShipToCenter(ShipEnum ship)
    {
        snapTarget = itemList.Find(x => x.GetComponent<ShipStoreInteraction>().shipEnum == ship);
        velocity = 0;
        snapEnabled = true;
    }

    public RectTransform GetClosestCenterItem()
    {
        float centerX = GetCenterX();
        RectTransform closest = itemList[0];
        foreach (RectTransform item in itemList)
        {
            if (Mathf.Abs(item.position.x - centerX) < Mathf.Abs(closest.position.x - centerX))
            {
                closest = item;
            }
        }
        return closest;
    }

    private float GetCenterX()
    {
        return transform.parent.position.x;
    }

    /// <summary>
    /// Moves the ships along x, kept so that neither the first nor the last ship passes the centre.
    /// Returns false when an end stopped the move.
    /// </summary>
    private bool Scroll(float deltaX)
    {
        float centerX = GetCenterX();
        float firstX = itemList[0].position.x + deltaX;
        float lastX = itemList[itemList.Count - 1].position.x + deltaX;

        bool free = true;
        if (firstX > centerX)
        {
            deltaX -= firstX - centerX;
            free = false;
        }
        else if (lastX < centerX)
        {
            deltaX += centerX - lastX;
            free = false;
        }

        transform.position += new Vector3(deltaX, 0, 0);
        return free;
    }
}
