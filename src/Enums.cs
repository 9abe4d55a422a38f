/*
 * Shared enumerations for the game, covering level object types and categories, team colors,
 * directions, control modes, rumble motors and presets, carousel actions, and input axes and
 * buttons, plus a named color struct.
 */
using UnityEngine;
using NDream.AirConsole;
using DataPlatform;
using Gamepad;

public enum ObjectType
{
	Floor = 0,
	Wall,
	Spike,
	Bumper,
	Booster,
	Goal
}

public enum ObjectCategory
{
	Floors,
	Walls,
	Goals,
	Obstacles
}

public enum TeamColor
{
	/// <summary>
	/// Only BLUE is numbered; the rest count up from it, so RED is 1 and FIRE is 12, and inserting
	/// a member shifts every later value.
	/// </summary>
	BLUE = 0,
	RED,
	ORANGE,
	GREEN,
	PINK,
	BLACK,
	PURPLE,
	BROWN,
	GLITTER,
	TOXIC,
	STROBE,
	GOLD,
	FIRE
}

public enum Direction
{
	Up = 0,
	Down,
	Left,
	Right
}

public enum ControlMode
{
	Joystick,
	Dpad
}

public enum rumbleMotor
{
	LeftTrigger,
	RightTrigger,
	LeftPalm,
	RightPalm
}

public enum rumblePreset {
	PickUp,
	Charging,
	Shoot,
	Check,
	CheckHit,
	Bumper,
	Booster,
	Spike,
	Disrespect,
	PuckPing,
	Goal,
}

public enum CarouselMethod
{
	ChangeMode,
	ChangeCategory,
	ChangeBrush,
	ChangeColor
}

[System.Serializable]
public struct ColorSwatch {
	public string name;
	public Color color;
}

public enum ControlAxes {
	LeftHorizontal,
	LeftVertical,
}

public enum ControlButtons {
	A,
	B,
	X,
	Start,
	DpadUp,
	DpadDown,
	DpadLeft,
	DpadRight,
}
