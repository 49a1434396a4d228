/// <summary>
/// Kinds of product; NonConsumable and Leveled each have their own E_FailReason case.
/// </summary>
public enum E_ProductType
{
    Consumable,
    NonConsumable,
    Leveled
}
