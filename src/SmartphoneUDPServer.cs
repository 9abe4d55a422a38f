using UnityEngine;
using System.Net;
using System.Net.Sockets;
using System.Text;

/// <summary>
/// Listens for phone datagrams on port; each one creates or updates that phone's controller and is
/// answered with the game state.
/// </summary>
public class SmartphoneUDPServer : MonoBehaviour {

    public IPEndPoint ipEndPoint;
    public UdpClient udpClient;
    public int port;

    // Use this for initialization
    void Start() {
        udpClient = new UdpClient(port);
    }

    // Update is called once per frame
    void Update() {
        while (udpClient.Available > 0) {
            string data = Encoding.UTF8.GetString(udpClient.Receive(ref ipEndPoint));
            SmartphoneController smartphoneController = SmartphoneManager.GetControllerByID(data.Split(';')[0]);
            if (smartphoneController == null) {
                SmartphoneManager.connectedSmartphones.Add(new SmartphoneController(data));
            } else {
                smartphoneController.InterpretString(data);
            }
            byte[] reply = Encoding.UTF8.GetBytes(SmartphoneManager.GameStateToString());
            udpClient.Send(reply, reply.Length, ipEndPoint);
        }
    }

    void OnDestroy() {
        udpClient.Close();
    }
}
