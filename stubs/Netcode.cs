// Stand-in for the engine's networking package (Unity Netcode and its UnityTransport): it keeps the
// host, server and client flags and the connected clients. No other machine is reached.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Unity.Netcode
{
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager Singleton { get; internal set; }

        public bool IsClient { get; private set; }
        public bool IsServer { get; private set; }
        public bool IsHost { get; private set; }
        public List<ulong> ConnectedClients { get; } = new List<ulong>();
        public NetworkSceneManager SceneManager { get; } = new NetworkSceneManager();

        private void Awake()
        {
            Singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Server and client at once: its own client is connected.
        /// </summary>
        public bool StartHost()
        {
            IsServer = IsClient = IsHost = true;
            ConnectedClients.Add(0);
            return true;
        }

        public bool StartServer()
        {
            IsServer = true;
            return true;
        }

        /// <summary>
        /// Keeps the address given to the transport; the host at that address is not reached.
        /// </summary>
        public bool StartClient()
        {
            IsClient = true;
            return true;
        }
    }

    /// <summary>
    /// Loads for everyone: here the engine's own load, with spawned network objects kept.
    /// </summary>
    public class NetworkSceneManager
    {
        public void LoadScene(string sceneName, LoadSceneMode loadSceneMode) => UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
    }

    public class NetworkObject : MonoBehaviour
    {
        public bool IsSpawned { get; private set; }
        public NetworkManager NetworkManager => NetworkManager.Singleton;

        public void Spawn()
        {
            if (!NetworkManager.IsServer) throw new System.InvalidOperationException("Only the server spawns network objects.");
            IsSpawned = true;
        }

        public void Despawn()
        {
            IsSpawned = false;
            Destroy(gameObject);
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public NetworkManager NetworkManager => NetworkManager.Singleton;
        public bool IsServer => NetworkManager != null && NetworkManager.IsServer;
    }
}

namespace Unity.Netcode.Transports.UTP
{
    public class UnityTransport : MonoBehaviour
    {
        public ConnectionAddressData ConnectionData;

        public struct ConnectionAddressData
        {
            public string Address;
        }
    }
}
