/*
 * Shows the player's energy on the sibling Slider every frame. Once energy drops under the empty
 * threshold, it blinks the slider fill and the low-energy object using a countdown timer. The fill
 * is found by its child name Fill, and a crash hides the warning.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

[RequireComponent(typeof(Slider))]
public class EnergySlider : MonoBehaviour
{
    public PlayerEnergy playerEnergy;
    Slider slider;
    /// <summary>
    /// Blink timer in seconds that counts down from blinkSpeedChange to minus blinkSpeedChange;
    /// with 0.5 the fill shows for 0.5 s, then hides for 0.5 s.
    /// </summary>
    float change;
    public float blinkSpeedChange;
    public float empty;
    public GameObject lowEnergy;

    public PlayerControl playerControler;
    void Start()
    {
        slider = GetComponent<Slider>();
        change = blinkSpeedChange;
        lowEnergy.SetActive(false);
    }

    private void FixedUpdate()
    {
        
    }
    void Update()
    {
        var energy = playerEnergy.GetEnergyAmount();
        slider.value = energy;

        if (energy < empty)
        {
            // Negative half of the cycle hides the fill, but switches the warning off only when
            // energyFactor is at least 1 and there is no crash; otherwise the warning stays on
            // through the whole blink.
            if (change < 0)
            {
                BelowValue_ChangeColorAlphaSlider(true);
                if (playerControler.energyFactor >= 1&& playerControler.IfIsCrashed() == false)
                {
                    lowEnergy.SetActive(false);
                }
            }
            else
            {
                BelowValue_ChangeColorAlphaSlider(false);
                if (playerControler.IfIsCrashed() == false)
                {
                    lowEnergy.SetActive(true);
                }
            }

            // Checked before the decrement, so the cycle restarts just after change passes minus
            // blinkSpeedChange.
            if (change < -blinkSpeedChange)
            {
                change = blinkSpeedChange;
            }

            change = change - Time.deltaTime;
        }
        else
        {
            // Going back above the threshold restores the fill and rearms the timer, so the next
            // low phase starts in its visible half.
            BelowValue_ChangeColorAlphaSlider(false);
            lowEnergy.SetActive(false);
            change = blinkSpeedChange;

        }

        if (playerControler.IfIsCrashed() == true)
        {
            lowEnergy.SetActive(false);

        }
    }

    void BelowValue_ChangeColorAlphaSlider(bool isBelow)
    {
        Image sliderFill = slider.GetComponentsInChildren<Image>().FirstOrDefault(t => t.name == "Fill");
        if (sliderFill != null)
        {
            if(isBelow)
            {
                Color color = sliderFill.color;
                color.a = 0f;
                sliderFill.color = color;
            }
            else
            {
                Color color = sliderFill.color;
                color.a = 1;
                sliderFill.color = color;
            }
        }
    }

    void Reset()
    {
        // Reset is also called by the editor, before Start sets the slider, so the slider is
        // fetched here; a missing fill is not checked for null.
        Image sliderFill = GetComponent<Slider>().GetComponentsInChildren<Image>().FirstOrDefault(t => t.name == "Fill");
        Color color = sliderFill.color;
        color.a = 1;
        sliderFill.color = color;
    }
}
