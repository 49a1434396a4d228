/*
 * Registers a store button in the buttons table of its parent PadMenuShipStore at startup, turning
 * a local id into a per-ship slot number.
 */
using UnityEngine;
using UnityEngine.UI;

public class PadButtonShipStore : MonoBehaviour {

    public int id;
    public bool resetable;
    public bool hangInput;
    public PadMenuShipStore pmss;
    public Image upgradeImage;
    public GameObject highlight;
    public ComponentType FindParentShipStore<ComponentType>() where ComponentType : Component
    {
        // Starts at the parent, so a component on this object itself is never returned; null when
        // no ancestor has one.
        for (Transform t = transform; t.parent != null; t = t.parent.transform)
        {
            var comp = t.parent.GetComponent<ComponentType>();
            if (comp != null) return comp;
        }
        return null;
    }

    private void Start()
    {
        pmss = FindParentShipStore<PadMenuShipStore>();

        if (id != 1 && id != 2 && id != 3)
        {
            var shopInteraction = FindParentShipStore<ShipStoreInteraction>().gameObject;
            var shipStoreVisual = shopInteraction.GetComponent<ShipStoreVisual>();

            // Ids 1 to 3 are shared slots; others shift by ship, e.g. id 5 on ship 2 becomes 5 +
            // 27 = 32.
            this.id += (int)shipStoreVisual.shipEnum*10+7;
        }

        if (pmss.buttons[id] == null)
        {
            pmss.buttons[id] = gameObject;
        }
        else
        {
            // A taken slot moves the button two slots on, twice at most, and the third try
            // overwrites; three id 5 buttons on ship 2 land on 32, 34 and 36.
            this.id += 2;
            if (pmss.buttons[id] == null)
            {
                pmss.buttons[id] = gameObject;
            }
            else
            {
                this.id += 2;
                pmss.buttons[id] = gameObject;
            }
        }
    }
}
