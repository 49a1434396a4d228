using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One upgrade row of a ship in the store: its kind, the levels this ship can have, the price of
/// each next level and the row's widgets. Levels are absolute (0 to 20, see
/// UpgradeToMultiplierAdapter).
/// </summary>
public class Upgrade : MonoBehaviour
{
    [SerializeField] private UpgradeEnum type;

    [Tooltip("Level the ship comes with when bought")]
    public int minLevel;
    [Tooltip("Highest level this ship can reach")]
    public int maxLevel = 5;
    [Tooltip("Price of the first level bought over minLevel")]
    public int basePrice = 100;
    [Tooltip("Added to the price for every level already bought")]
    public int priceIncrease = 100;

    public ProgressBar progressBar;
    public Button buyButton;
    public Text priceText;

    public UpgradeEnum Type { get { return type; } }

    /// <summary>
    /// Price of going from currentLevel to the next; with base 100 and increase 100, the level over
    /// minLevel costs 100, the one after 200.
    /// </summary>
    public int GetPrice(int currentLevel)
    {
        return basePrice + priceIncrease * (currentLevel - minLevel);
    }
}
