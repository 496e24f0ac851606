using System.Reflection;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in's world is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world with the start's assets and scenes registered.
/// </summary>
public abstract class World
{
    protected const float Frame = 0.02f;

    protected World()
    {
        Engine.Clear();
        Enemy.players.Clear();
        EnemyPawn.capitaines.Clear();
        EnemyPawn.pawns.Clear();
        HostMode.isHost = ServerMode.isServer = SceneLoaderJoin.isClient = false;
        SceneLoaderJoin.ip_input = null;
        typeof(GameState.GameStateMachine).GetField("_created", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        UnityEngine.Random.InitState(7);
        Scenes.Setup();
    }

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static T Add<T>(string name = "Object") where T : Component, new() => new GameObject(name).AddComponent<T>();

    protected static GameObject Spawned(GameObject prefab, Vector3 position, float yaw = 0) => Object.Instantiate(prefab, position, Quaternion.Euler(0, yaw, 0));

    /// <summary>
    /// "Base-abaalba" loaded as a host would load it, with its player spawned.
    /// </summary>
    protected static GameObject HostedBase()
    {
        Add<HostMode>().LoadScene();
        Engine.Run(3 * Frame);
        return GameObject.FindGameObjectsWithTag("Player")[0];
    }

    protected static NetworkManager Network => NetworkManager.Singleton;
}
