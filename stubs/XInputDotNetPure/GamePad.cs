// Stand-in for the XInputDotNetPure gamepad library: BallShove imports its namespace and calls
// none of it, so the namespace holds the library's two types and nothing more.
namespace XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }

    public static class GamePad
    {
    }
}
