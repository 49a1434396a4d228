/*
 * Hides the listed objects while a pad controller was the last input and shows them again
 * otherwise, checking every frame but calling SetActive only when the wanted state changes.
 */
using UnityEngine;

public class PremiumShopDeactivator : MonoBehaviour
{
    public GameObject[] objectsToDeactivate;

    /// <summary>
    /// Assumed true at start, so the objects should begin active.
    /// </summary>
    private bool currentObjectsState = true;

    void Start()
    {
        currentObjectsState = true;
    }

    private void Update()
    {
        if(GameManager.PadC.wasPadControllerLast == true)
        {
            if(currentObjectsState == true)
                setState(false);
        }
        else 
        {
            if(currentObjectsState == false)
                setState(true);
        }
    }

    private void setState(bool state)
    {
        foreach (var objectToDeactivate in objectsToDeactivate)
        {
            objectToDeactivate.SetActive(state);
        }

        currentObjectsState = state;
    }
}
