using UnityEngine;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// Holds the UDP endpoint and client fields. It has no behaviour of its own.
/// </summary>
public class SmartphoneUDPServer : MonoBehaviour {

    public IPEndPoint ipEndPoint;
    public UdpClient udpClient;

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }
}
