/*
 * Declares the Android resize and start modes and the callback signatures for the AirConsole
 * bridge. Most callbacks come in pairs: an Internal delegate that takes the raw JObject message,
 * and a public one with typed arguments such as an int device id or a JToken. OnCloseInternal,
 * OnLaunchAppInternal and the two webview delegates have no public counterpart.
 */
using Newtonsoft.Json.Linq;

namespace NDream.AirConsole
{
	/// <summary>
	/// Values are set explicitly to 0, 1 and 2, so the numbers stay fixed if members are reordered.
	/// </summary>
	public enum AndroidUIResizeMode
	{
		NoResizing = 0,
		ResizeCamera = 1,
		ResizeCameraAndReferenceResolution = 2
	}

	public enum StartMode
	{
		VirtualControllers = 0,
		Normal = 1,
		NoBrowserStart = 2
	}

	public delegate void OnAdComplete (bool ad_was_shown);
	public delegate void OnAdCompleteInternal (JObject data);
	public delegate void OnAdShow ();
	public delegate void OnAdShowInternal (JObject data);
	/// <summary>
	/// The only Internal delegate here that takes no argument.
	/// </summary>
	public delegate void OnCloseInternal ();
	public delegate void OnConnect (int device_id);
	public delegate void OnConnectInternal (JObject data);
	public delegate void OnCustomDeviceStateChange (int device_id, JToken custom_device_data);
	public delegate void OnCustomDeviceStateChangeInternal (JObject data);
	public delegate void OnDeviceProfileChange (int device_id);
	public delegate void OnDeviceProfileChangeInternal (JObject data);
	public delegate void OnDeviceStateChange (int device_id, JToken user_data);
	public delegate void OnDeviceStateChangeInternal (JObject data);
	public delegate void OnDisconnect (int device_id);
	public delegate void OnDisconnectInternal (JObject data);
	public delegate void OnGameEnd ();
	public delegate void OnGameEndInternal (JObject data);
	public delegate void OnHighScoreStored (JToken highscore);
	public delegate void OnHighScoreStoredInternal (JObject data);
	public delegate void OnHighScores (JToken highscores);
	public delegate void OnHighScoresInternal (JObject data);
	public delegate void OnLaunchAppInternal (JObject data);
	public delegate void OnMessage (int from, JToken data);
	public delegate void OnMessageInternal (JObject data);
	public delegate void OnPersistentDataLoaded (JToken data);
	public delegate void OnPersistentDataLoadedInternal (JObject data);
	public delegate void OnPersistentDataStored (string uid);
	public delegate void OnPersistentDataStoredInternal (JObject data);
	public delegate void OnPremium (int device_id);
	public delegate void OnPremiumInternal (JObject data);
	public delegate void OnReady (string code);
	public delegate void OnReadyInternal (JObject data);
	public delegate void OnUnityWebviewPlatformReadyInternal (JObject data);
	public delegate void OnUnityWebviewResizeInternal (JObject data);
}
