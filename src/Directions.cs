/// <summary>
/// The side a FallingPillar falls toward.
/// </summary>
public enum Directions
{
    left,
    right,
    forward,
    back
}
