/// <summary>
/// Pad buttons read by PadController: the D-pad directions and the A button.
/// </summary>
public enum ControllerButtons
{
    LEFT,
    RIGHT,
    UP,
    DOWN,
    BUTA,
}
