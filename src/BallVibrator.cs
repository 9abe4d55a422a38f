using UnityEngine;

#if UNITY_XBOXONE && !UNITY_EDITOR
using Windows.Xbox.Input;
#endif

public class BallVibrator : MonoBehaviour {
	ulong myUID;
	void Start () {
	
	}

	public void customVibrate(rumbleMotor motor, float startLevel, float endLevel, ulong duration) {
		if (DataManager.Instance.GetString("RumbleToggle", "1") == "0")
			return;
#if UNITY_XBOXONE && !UNITY_EDITOR
		switch (motor) {
		case rumbleMotor.LeftTrigger: Gamepad.GamepadPlugin.PulseGamepadsLeftTrigger(this.myUID, startLevel, endLevel, (int)duration); break;
		case rumbleMotor.RightTrigger: Gamepad.GamepadPlugin.PulseGamepadsRightTrigger(this.myUID, startLevel, endLevel, (int)duration); break;
		case rumbleMotor.LeftPalm: Gamepad.GamepadPlugin.PulseGamepadsLeftMotor(this.myUID, startLevel, endLevel, (int)duration); break;
		case rumbleMotor.RightPalm: Gamepad.GamepadPlugin.PulseGamepadsRightMotor(this.myUID, startLevel, endLevel, (int)duration); break;
		}
#endif
	}

	// Charging and Disrespect have no preset.
	public void presetVibrate(rumblePreset preset) {
		if (DataManager.Instance.GetString("RumbleToggle", "1") != "0")
			SendMessage(preset == rumblePreset.PuckPing ? "presetPing" : "preset" + preset, SendMessageOptions.DontRequireReceiver);
	}

	void presetPickUp() {
#if UNITY_XBOXONE && !UNITY_EDITOR
		Gamepad.GamepadPlugin.PulseGamepadsLeftTrigger(this.myUID, 0.15f, 0.0f, 200);
		Gamepad.GamepadPlugin.PulseGamepadsRightTrigger(this.myUID, 0.15f, 0.0f, 200);
#else
#endif
	}

	void presetShoot() {
#if UNITY_XBOXONE && !UNITY_EDITOR
		Gamepad.GamepadPlugin.PulseGamepadsLeftMotor(this.myUID, 0.5f, 0.0f, 300);
		Gamepad.GamepadPlugin.PulseGamepadsRightMotor(this.myUID, 0.5f, 0.0f, 300);
#else
#endif
	}

	void presetCheck() {
#if UNITY_XBOXONE && !UNITY_EDITOR
		Gamepad.GamepadPlugin.PulseGamepadsLeftMotor(this.myUID, 0.1f, 0.0f, 200);
		Gamepad.GamepadPlugin.PulseGamepadsRightMotor(this.myUID, 0.1f, 0.0f, 200);
#else
#endif
	}

	void presetCheckHit() {
#if UNITY_XBOXONE && !UNITY_EDITOR
		Gamepad.GamepadPlugin.PulseGamepadsLeftMotor(this.myUID, 0.75f, 0.0f, 500);
		Gamepad.GamepadPlugin.PulseGamepadsRightMotor(this.myUID, 0.75f, 0.0f, 500);
#else
#endif
	}

	void presetBumper() {
		bumperSegment1();
		Invoke ("bumperSegment2", 0.1f);
		Invoke ("bumperSegment3", 0.2f);
		Invoke ("bumperSegment4", 0.3f);
		Invoke ("bumperSegment5", 0.4f);
	}

	void bumperSegment1() {
#if UNITY_XBOXONE && !UNITY_EDITOR
		Gamepad.GamepadPlugin.PulseGamepadsLeftMotor(this.myUID, 1.0f, 0.50f, 100);
		Gamepad.GamepadPlugin.PulseGamepadsRightMotor(this.myUID, 1.0f, 0.50f, 100);
#else
#endif
	}
	void bumperSegment2() {
#if UNITY_XBOXONE && !UNITY_EDITOR
		Gamepad.GamepadPlugin.PulseGamepadsLeftTrigger(this.myUID, 0.5f, 0.75f, 100);
		Gamepad.GamepadPlugin.PulseGamepadsRightTrigger(this.myUID, 0.5f, 0.75f, 100);
#else
#endif
	}
	void bumperSegment3() {
#if UNITY_XBOXONE && !UNITY_EDITOR
		Gamepad.GamepadPlugin.PulseGamepadsLeftMotor(this.myUID, 0.75f, 0.25f, 100);
		Gamepad.GamepadPlugin.PulseGamepadsRightMotor(this.myUID, 0.75f, 0.25f, 100);
#else
#endif
	}
	void bumperSegment4() {
#if UNITY_XBOXONE && !UNITY_EDITOR
		Gamepad.GamepadPlugin.PulseGamepadsLeftTrigger(this.myUID, 0.25f, 0.5f, 100);
		Gamepad.GamepadPlugin.PulseGamepadsRightTrigger(this.myUID, 0.25f, 0.5f, 100);
#else
#endif
	}
	void bumperSegment5() {
#if UNITY_XBOXONE && !UNITY_EDITOR
		Gamepad.GamepadPlugin.PulseGamepadsLeftMotor(this.myUID, 0.50f, 0f, 100);
		Gamepad.GamepadPlugin.PulseGamepadsRightMotor(this.myUID, 0.50f, 0f, 100);
#else
#endif
	}

	void presetBooster() {
#if UNITY_XBOXONE && !UNITY_EDITOR
		Gamepad.GamepadPlugin.PulseGamepadsLeftMotor(this.myUID, 0.1f, 0.0f, 700);
		Gamepad.GamepadPlugin.PulseGamepadsRightMotor(this.myUID, 0.1f, 0.0f, 700);
#else
#endif
	}

	void presetSpike() {
#if UNITY_XBOXONE && !UNITY_EDITOR
		Gamepad.GamepadPlugin.PulseGamepadsLeftTrigger(this.myUID, 1.0f, 0.0f, 400);
		Gamepad.GamepadPlugin.PulseGamepadsRightTrigger(this.myUID, 1.0f, 0.0f, 400);
#else
#endif
	}

	void presetPing() {
#if UNITY_XBOXONE && !UNITY_EDITOR
		Gamepad.GamepadPlugin.PulseGamepadsLeftMotor(this.myUID, 0.3f, 0.0f, 200);
		Gamepad.GamepadPlugin.PulseGamepadsLeftTrigger(this.myUID, 0.3f, 0.0f, 200);
#else
#endif
	}

	void presetGoal() {
#if UNITY_XBOXONE && !UNITY_EDITOR
		Gamepad.GamepadPlugin.PulseGamepadsLeftMotor(this.myUID, 0.5f, 0.0f, 300);
		Gamepad.GamepadPlugin.PulseGamepadsRightMotor(this.myUID, 0.5f, 0.0f, 300);
#else
#endif
	}

	void Update () {
	
	}
}
