/// <summary>
/// Kinds of ship upgrade; pickups share them (Battery is the energy pickup, Coins the credit one).
/// </summary>
public enum UpgradeEnum
{
    Battery,
    Magnet,
    Coins,
    Multiplier
}
