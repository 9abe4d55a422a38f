// Stand-in for the Xbox One plug-in namespaces Storage, Windows.Xbox.Input, Gamepad, UnityAOT and UnityPlugin.
using System.Collections.Generic;

namespace Storage
{
    internal class StorageStandIn
    {
    }
}

namespace Windows.Xbox.Input
{
    internal class InputStandIn
    {
    }
}

namespace Gamepad
{
    public static class GamepadPlugin
    {
        /// <summary>
        /// Each pulse only overwrites the entry for its gamepad id and motor; unlike the plug-in,
        /// nothing vibrates here.
        /// </summary>
        public static readonly Dictionary<(ulong uid, string motor), (float start, float end, int ms)> LastPulse = new Dictionary<(ulong, string), (float, float, int)>();

        public static void PulseGamepadsLeftMotor(ulong uid, float start, float end, int ms) => LastPulse[(uid, "LeftMotor")] = (start, end, ms);

        public static void PulseGamepadsRightMotor(ulong uid, float start, float end, int ms) => LastPulse[(uid, "RightMotor")] = (start, end, ms);

        public static void PulseGamepadsLeftTrigger(ulong uid, float start, float end, int ms) => LastPulse[(uid, "LeftTrigger")] = (start, end, ms);

        public static void PulseGamepadsRightTrigger(ulong uid, float start, float end, int ms) => LastPulse[(uid, "RightTrigger")] = (start, end, ms);
    }
}

namespace UnityAOT
{
    public class ActionAsyncOp
    {
    }
}

namespace UnityPlugin
{
    public enum AsyncStatus { Started, Completed, Canceled, Error }
}
