using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// Starts each test on a fresh engine with its own save folder; a script error logged during the
/// test fails it.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected readonly List<string> log = new List<string>();
	protected readonly List<string> scenes = new List<string>();
	readonly string saveFolder = Path.Combine(Path.GetTempPath(), "GameTests", Guid.NewGuid().ToString("N"));

	protected EngineTest()
	{
		Host.Reset();
		UnityEngine.Random.InitState(1);
		Host.PersistentDataPath = saveFolder;
		Host.Log = log.Add;
		Host.SceneLoaded += scenes.Add;
		Users.UsersManager.Clear();
		AccountManager.accounts = new List<Account>();
	}

	/// <summary>
	/// A restart: every object goes, and the next read of saved data comes from the file.
	/// </summary>
	protected void Restart()
	{
		Host.SceneLoaded -= scenes.Add;
		Host.Reset();
		Host.PersistentDataPath = saveFolder;
		Host.SceneLoaded += scenes.Add;
	}

	protected static GameObject Make(string name, GameObject parent = null)
	{
		GameObject made = new GameObject(name);
		if (parent != null)
			made.transform.SetParent(parent.transform);
		return made;
	}

	/// <summary>
	/// Holds a key for one frame, as a press would.
	/// </summary>
	protected static void Press(KeyCode key)
	{
		HostInput.SetKey(key, true);
		Host.Frame();
		HostInput.SetKey(key, false);
		Host.Frame();
	}

	protected static void PressButton(string button)
	{
		HostInput.SetButton(button, true);
		Host.Frame();
		HostInput.SetButton(button, false);
		Host.Frame();
	}

	public virtual void Dispose()
	{
		Host.SceneLoaded -= scenes.Add;
		Host.Log = Console.WriteLine;
		Assert.DoesNotContain(log, line => line.StartsWith("Error"));
	}
}
