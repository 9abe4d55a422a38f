/*
 * Drives the game from the console. It builds the managers kept across scenes, requests the splash
 * scene PHL_Tag, and builds the splash objects inside the scene-loaded event, after the load has
 * destroyed the previous scene's root objects. A background thread queues each trimmed line of
 * standard input. The main loop turns each line into a key held for one frame. It stops at the
 * time limit given as the first argument or, with no argument, when input ends.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityStandIn;

/// <summary>
/// Plays the engine's part for the first scene: builds what the splash scene PHL_Tag and the
/// objects kept across scenes hold, then runs frames at 60 per simulated second, pressing for one
/// frame each key named on a line of standard input.
/// </summary>
public static class Boot
{
	public static void CreatePersistentObjects()
	{
		GameObject phones = new GameObject("AirConsole");
		phones.AddComponent<NDream.AirConsole.AirConsole>();
		UnityEngine.Object.DontDestroyOnLoad(phones);

		GameObject input = new GameObject("InputSurrogate");
		// Kept inactive while its fields are filled, so its Awake and OnEnable run only on
		// activation below, once all eight devices are already in inputDevices.
		input.SetActive(false);
		InputSurrogate surrogate = input.AddComponent<InputSurrogate>();
		surrogate.inputDevices = new List<InputDevice>();
		for (int i = 0; i < 8; i++)
			surrogate.inputDevices.Add(input.AddComponent<InputDevice>());
		input.SetActive(true);

		new GameObject("DataManager").AddComponent<DataManager>();

		GameObject profile = new GameObject("ProfileManager");
		// Inactive until the fader, the save blade and their child objects are wired up, for the
		// same reason.
		profile.SetActive(false);
		ProfileManager manager = profile.AddComponent<ProfileManager>();
		manager.loadingFader = Child(profile, "LoadingFader").AddComponent<Fader>();
		manager.loadingFader.loadingText = Child(manager.loadingFader.gameObject, "LoadingText");
		manager.loadingFader.loadingText.AddComponent<TextMesh>();
		manager.loadingFader.loadingPuck = Child(manager.loadingFader.gameObject, "LoadingPuck").AddComponent<SpriteRenderer>();
		manager.loadingFader.loadingGraphics = new GameObject[0];
		manager.saveBlade = Child(profile, "SaveBlade").AddComponent<SaveBlade>();
		manager.saveBlade.loadingGraphic = Child(manager.saveBlade.gameObject, "Spinner");
		manager.saveBlade.loadingGraphic.AddComponent<spin>();
		profile.SetActive(true);
	}

	public static void CreateSplash()
	{
		GameObject logo = new GameObject("Logo");
		logo.SetActive(false);
		logo.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Transparent/Diffuse"));
		logo.AddComponent<PHL_Fade>();
		logo.AddComponent<PHL_Skip>();
		logo.SetActive(true);

		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<PHL_Rotation>();

		// Phones may connect during the splash; their accounts are looked up here.
		new GameObject("AccountManager").AddComponent<AccountManager>();
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}

	static int Main(string[] args)
	{
		// With no argument the limit is infinite, so only the end of input stops the loop. With
		// "30" the loop stops once realtimeSinceStartup reaches 30. Text that is not a number
		// throws here.
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : float.PositiveInfinity;
		Host.SceneLoaded += scene => Console.WriteLine("Scene: " + scene + " at " + Time.realtimeSinceStartup.ToString("0.00", CultureInfo.InvariantCulture) + " s");
		CreatePersistentObjects();
		Application.LoadLevel("PHL_Tag");
		// Subscribed before Host.Frame runs, so the splash is built when PHL_Tag is reported
		// loaded and is not among the objects that load destroys.
		Host.SceneLoaded += scene => { if (scene == "PHL_Tag") CreateSplash(); };
		Host.Frame();

		BlockingCollection<string> lines = new BlockingCollection<string>();
		// A background thread, so a reader blocked in ReadLine does not keep the process alive.
		// CompleteAdding at end of input lets IsCompleted turn true once the queue is drained.
		new Thread(() => { string line; while ((line = Console.ReadLine()) != null) lines.Add(line.Trim()); lines.CompleteAdding(); }) { IsBackground = true }.Start();

		while (Time.realtimeSinceStartup < seconds)
		{
			string line = null;
			if (Console.IsInputRedirected)
			{
				// Piped input is taken in order, one key a frame, before time runs on.
				if (!lines.IsCompleted)
					lines.TryTake(out line, Timeout.Infinite);
			}
			else
			{
				// A terminal is polled without waiting, and the sleep paces frames near real time,
				// 16 ms each at the default frame time of 1/60 s.
				lines.TryTake(out line);
				Thread.Sleep((int)(Host.FrameTime * 1000));
			}
			KeyCode key = KeyCode.None;
			// Case is ignored, so "space" and "Space" both press KeyCode.Space. An empty line
			// presses nothing and prints nothing but still runs one frame.
			bool press = line != null && Enum.TryParse(line, true, out key);
			if (press)
				HostInput.SetKey(key, true);
			else if (!string.IsNullOrEmpty(line))
				Console.WriteLine("Unknown key: " + line);
			Host.Frame();
			// Clearing after the frame holds each key for exactly that frame, so the next line is
			// a fresh press.
			if (press)
				HostInput.Clear();
			// With a time limit, frames keep running after input ends. Piped input is then not
			// waited on, so these frames run without any sleep until the limit.
			if (lines.IsCompleted && float.IsPositiveInfinity(seconds))
				break;
		}
		Console.WriteLine("End at " + Time.realtimeSinceStartup.ToString("0.00", CultureInfo.InvariantCulture) + " s");
		return 0;
	}
}
