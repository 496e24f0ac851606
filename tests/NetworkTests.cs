/*
 * Starts the network in host, dedicated-server and client modes and checks roles, connected
 * clients, the address shown and the transport's target address. The World constructor clears the
 * static mode flags and the stored input before each test, so modes from earlier tests do not
 * carry over.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using TMPro;
using Unity.Netcode.Transports.UTP;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class NetworkTests : World
{
    private static string ShownAddress => GameObject.Find("IpAddress").GetComponent<TextMeshProUGUI>().text;

    /// <summary>
    /// The first IPv4 address in this machine's DNS entry. First throws if there is none.
    /// </summary>
    private static string ThisMachine => Dns.GetHostEntry(Dns.GetHostName()).AddressList.First(a => a.AddressFamily == AddressFamily.InterNetwork).ToString();

    [Fact]
    public void HostStartsOnceAndShowsThisMachinesAddress()
    {
        HostedBase();
        Engine.Run(0.1f);
        Assert.Equal("Base-abaalba", Scene);
        Assert.True(Network.IsHost && Network.IsServer && Network.IsClient);
        Assert.Single(Network.ConnectedClients);
        Assert.Equal(ThisMachine, ShownAddress);
    }

    [Fact]
    public void DedicatedServerStartsWithoutAClient()
    {
        // Server mode is a server with no client and no connected clients, yet it shows the same
        // address.
        Add<ServerMode>().LoadScene();
        Engine.Run(0.1f);
        Assert.True(Network.IsServer);
        Assert.False(Network.IsClient);
        Assert.Empty(Network.ConnectedClients);
        Assert.Equal(ThisMachine, ShownAddress);
    }

    [Fact]
    public void JoinConnectsToTheLastTypedAddressWithoutSpawningAPlayer()
    {
        var typed = Add<TMP_InputField>();
        var join = Add<SceneLoaderJoin>();
        Engine.Set(join, "ipTxt", typed);
        typed.text = "localhost";
        join.LoadScene();
        typed.text = "127.0.0.1";
        join.LoadScene();
        Engine.Run(0.1f);
        Assert.Equal("Base-abaalba", Scene);
        Assert.True(Network.IsClient);
        Assert.False(Network.IsServer);
        Assert.Equal("127.0.0.1", Network.GetComponent<UnityTransport>().ConnectionData.Address);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Player"));
    }

    [Fact]
    public void LegacyJoinButtonHandsItsAddressToTheClientButton()
    {
        SceneManager.LoadScene("Base-abaalba");
        Engine.Run(0.1f);
        Assert.False(Network.IsClient || Network.IsServer);
        var legacy = Add<JoinGameController>();
        legacy.ipAddressInputField = Add<InputField>();
        legacy.ipAddressInputField.text = "127.0.0.1";
        // The legacy button only passes the address on; the connection starts when the scene's
        // network button calls StartClient.
        legacy.OnJoinButtonPressed();
        GameObject.Find("NetworkButton").GetComponent<Network_Button>().StartClient();
        Assert.True(Network.IsClient);
        Assert.Equal("127.0.0.1", Network.GetComponent<UnityTransport>().ConnectionData.Address);
    }
}
