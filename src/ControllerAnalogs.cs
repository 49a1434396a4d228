/// <summary>
/// Pad sticks read by PadController. Y is -1 when a stick is pushed up.
/// </summary>
public enum ControllerAnalogs
{
    LEFTX,
    LEFTY,
    RIGHTX,
    RIGHTY,
}
