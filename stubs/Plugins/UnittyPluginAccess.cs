// Stand-in for the UnittyPluginAccess haptics plugin: the vibration scripts import its namespace and use nothing from it, so it only has to exist.
namespace UnittyPluginAccess
{
    public static class UnittyPlugin
    {
    }
}
