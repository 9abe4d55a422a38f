/*
 * Drives the boot sequence through the engine host and checks that the splash ends in the main
 * menu load in each of three ways: when its timeline runs out, on a keyboard key, or on a phone
 * button. Each path creates the persistent objects, loads the splash scene and builds the splash,
 * with a frame after each step.
 */
using NDream.AirConsole;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class BootTests : EngineTest
{
	void StartSplash()
	{
		Boot.CreatePersistentObjects();
		Application.LoadLevel("PHL_Tag");
		Host.Frame();
		Boot.CreateSplash();
		Host.Frame();
	}

	[Fact]
	public void SplashFadesAndLoadsTheMainMenuAfterItsTimeline()
	{
		StartSplash();
		// 8.2 seconds is still short of the menu load, and the next 0.2 seconds crosses it, so the
		// timed load happens between 8.2 and 8.4 seconds.
		Host.RunSeconds(8.2f);
		Assert.Equal(new[] { "PHL_Tag" }, scenes);
		Host.RunSeconds(0.2f);
		Assert.Equal(new[] { "PHL_Tag", "LoadMainMenu" }, scenes);
		Assert.NotNull(InputSurrogate.Instance);
		Assert.NotNull(DataManager.Instance);
	}

	[Fact]
	public void SplashIsSkippedByAKeyOrAPhoneButton()
	{
		StartSplash();
		Host.RunSeconds(1f);
		// One second in, the logo is fully opaque, so the skip below happens mid-splash and not at
		// the end of a fade.
		Assert.Equal(1f, GameObject.Find("Logo").GetComponent<Renderer>().material.color.a);
		Press(KeyCode.Return);
		Assert.Equal("LoadMainMenu", Application.loadedLevelName);

		// The splash is rebuilt the same way StartSplash builds it, this time for the phone path.
		Application.LoadLevel("PHL_Tag");
		Host.Frame();
		Boot.CreateSplash();
		Host.Frame();
		int phone = AirConsole.instance.Connect("Ann");
		Host.Frame();
		AirConsole.instance.Send(phone, "{\"Button\":0,\"State\":0}");
		Host.RunFrames(3);
		Assert.Equal("LoadMainMenu", Application.loadedLevelName);
		Assert.Equal(new[] { "PHL_Tag", "LoadMainMenu", "PHL_Tag", "LoadMainMenu" }, scenes);
	}
}
