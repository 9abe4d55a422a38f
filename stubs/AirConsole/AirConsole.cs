// Stand-in for the AirConsole Unity plug-in (NDream.AirConsole.AirConsole): a local service the host drives as phones.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace NDream.AirConsole
{
    public class AirConsole : MonoBehaviour
    {
        public static AirConsole instance;
        public OnReady onReady;
        public OnConnect onConnect;
        public OnDisconnect onDisconnect;
        public OnMessage onMessage;
        public OnAdShow onAdShow;
        public OnAdComplete onAdComplete;
        public OnGameEnd onGameEnd;
        public bool defaultUIVisible = true;
        public bool adAvailable;

        readonly List<int> controllers = new List<int>();
        readonly Dictionary<int, string> nicknames = new Dictionary<int, string>();
        readonly Dictionary<int, List<object>> sent = new Dictionary<int, List<object>>();
        List<int> players = new List<int>();
        int nextDeviceId = 1;

        void Awake()
        {
            instance = this;
        }

        void OnDestroy()
        {
            if (instance == this)
                instance = null;
        }

        public ReadOnlyCollection<int> GetActivePlayerDeviceIds => players.AsReadOnly();

        public void SetActivePlayers(int max)
        {
            players = controllers.GetRange(0, Math.Min(max, controllers.Count));
        }

        public int ConvertDeviceIdToPlayerNumber(int deviceId) => players.IndexOf(deviceId);

        public int ConvertPlayerNumberToDeviceId(int playerNumber) => playerNumber >= 0 && playerNumber < players.Count ? players[playerNumber] : -1;

        public List<int> GetControllerDeviceIds() => new List<int>(controllers);

        public int GetMasterControllerDeviceId() => controllers.Count > 0 ? controllers[0] : -1;

        public string GetNickname(int deviceId) => nicknames.TryGetValue(deviceId, out var n) ? n : null;

        /// <summary>
        /// Messages are only kept in a list per device, read back through MessagesTo, where the
        /// plug-in sends them to the phone.
        /// </summary>
        public void Message(int deviceId, object data) => MessagesTo(deviceId).Add(data);

        public void Broadcast(object data)
        {
            foreach (int id in controllers)
                Message(id, data);
        }

        public void ShowDefaultUI(bool visible) => defaultUIVisible = visible;

        /// <summary>
        /// The ad outcome is reported at once, from adAvailable or EndAd, where the plug-in waits
        /// for the platform to show the ad.
        /// </summary>
        public void ShowAd()
        {
            if (adAvailable)
                onAdShow?.Invoke();
            else
                onAdComplete?.Invoke(false);
        }

        public void EndAd() => onAdComplete?.Invoke(true);

        public List<object> MessagesTo(int deviceId)
        {
            if (!sent.TryGetValue(deviceId, out var list))
                sent[deviceId] = list = new List<object>();
            return list;
        }

        public int Connect(string nickname)
        {
            int id = nextDeviceId++;
            controllers.Add(id);
            nicknames[id] = string.IsNullOrEmpty(nickname) ? "Guest " + id : nickname;
            onConnect?.Invoke(id);
            return id;
        }

        public void Send(int deviceId, string json)
        {
            if (!controllers.Contains(deviceId))
                throw new InvalidOperationException("Device " + deviceId + " is not connected");
            onMessage?.Invoke(deviceId, JToken.Parse(json));
        }

        public void Disconnect(int deviceId)
        {
            if (!controllers.Contains(deviceId))
                return;
            onDisconnect?.Invoke(deviceId);
            controllers.Remove(deviceId);
        }

        public void Ready(string code = "0") => onReady?.Invoke(code);

        public void EndGame() => onGameEnd?.Invoke();
    }
}
