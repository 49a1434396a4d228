/// <summary>
/// Ships of the store, in their order on the store scroll; the first one comes bought.
/// </summary>
public enum ShipEnum
{
    Starter,
    Scout,
    Racer,
    Titan
}
