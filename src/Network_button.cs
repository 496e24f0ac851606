/*
 * Starts networking after the game scene loads, choosing the role from static flags set by the
 * menu buttons: HostMode.isHost, ServerMode.isServer or SceneLoaderJoin.isClient. OnGUI runs on
 * every GUI event, but a start is only tried while the NetworkManager is neither client nor
 * server, so after one start succeeds it does nothing more. Host and server modes show the
 * machine's IPv4 address, and client mode points the transport at the typed address.
 */
using UnityEngine;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using System.Net.Sockets;
using TMPro;
using System.Net;

public class Network_Button : MonoBehaviour
{
    [SerializeField] private UnityTransport transport;

    [SerializeField] private TextMeshProUGUI ipAddressText;


    private string ipAddress = "192.168.226.245";

    private void OnGUI()
    {
        GUILayout.BeginArea(new Rect(10, 10, 300, 300));

        if (!NetworkManager.Singleton.IsClient && !NetworkManager.Singleton.IsServer)
        {
            if (HostMode.isHost == true)
            {
                NetworkManager.Singleton.StartHost();
                GetLocalIPAddress();
            }
            if (ServerMode.isServer == true) 
            {
                
                NetworkManager.Singleton.StartServer();
                GetLocalIPAddress();
                
            }
            if (SceneLoaderJoin.isClient == true)
            {
                // The transport is fetched from the NetworkManager's own object, so the address is
                // set on the transport that StartClient uses, whatever the serialized field held.
                transport = NetworkManager.Singleton.GetComponent<UnityTransport>();
                transport.ConnectionData.Address = SceneLoaderJoin.ip_input;
                NetworkManager.Singleton.StartClient();
                
            }
        }

        GUILayout.EndArea();
    }

    public void SetIpAddress()
    {
        transport = NetworkManager.Singleton.GetComponent<UnityTransport>();

        transport.ConnectionData.Address = SceneLoaderJoin.ip_input;
    }

    public void StartClient()
    {
        SetIpAddress();
        NetworkManager.Singleton.StartClient();
    }

    /// <summary>
    /// Returns the first InterNetwork (IPv4) address the host name resolves to and shows it in
    /// ipAddressText; throws if there is none.
    /// </summary>
    public string GetLocalIPAddress()
    {
        var host = Dns.GetHostEntry(Dns.GetHostName());
        foreach (var ip in host.AddressList)
        {
            if (ip.AddressFamily == AddressFamily.InterNetwork)
            {
                ipAddressText.text = ip.ToString();
                ipAddress = ip.ToString();
                print(ipAddress);
                return ip.ToString();
            }
        }
        throw new System.Exception("No network adapters with an IPv4 address in the system!");
    }
}
