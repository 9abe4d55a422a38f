// Stand-in for the XInputDotNetPure gamepad library: keeps the last vibration set per pad.
namespace XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }

    public static class GamePad
    {
        static readonly (float left, float right)[] vibration = new (float, float)[4];

        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor) => vibration[(int)playerIndex] = (leftMotor, rightMotor);

        public static (float left, float right) GetVibration(PlayerIndex playerIndex) => vibration[(int)playerIndex];
    }
}
