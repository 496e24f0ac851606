using System.Collections.Generic;
using TMPro;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds in code what the engine would load from its scene and prefab files: the assets, the
/// three prefabs and the scenes "Create Party" and "Base-abaalba". Other scenes are empty.
/// </summary>
public static class Scenes
{
    public static readonly Vector3 PlayerSpawn = new Vector3(28.92548f, 1.25f, 151.1762f);

    public static GameObject Player { get; private set; }
    public static GameObject Captain { get; private set; }
    public static GameObject Pawn { get; private set; }

    /// <summary>
    /// Registers the assets and builds each scene when the engine loads it.
    /// </summary>
    public static void Setup()
    {
        var surprise = Engine.Prefab("Surpris");
        surprise.AddComponent<SurpriseMark>();
        Engine.AddResource("Prefab/Ennemis/Surpris", surprise);
        Engine.AddResource("Prefab/Ennemis/Patrouilles/PatrouilleDyna", NewPath(Engine.Prefab("PatrouilleDyna"), Vector3.zero, Vector3.zero, Vector3.zero).gameObject);

        Player = Engine.Prefab("Player");
        Player.tag = "Player";
        Player.AddComponent<NetworkObject>();
        Player.AddComponent<Rigidbody>();
        Player.AddComponent<SphereCollider>().radius = 1;
        Player.AddComponent<PlayerStats>();
        Player.AddComponent<PlayerMovement>();
        Player.AddComponent<waterStock>();
        Player.AddComponent<waterRefill>();
        var weapon = Child(Player, "Weapon");
        weapon.AddComponent<ParticleSystem>();
        weapon.AddComponent<WeaponController>().player = Player.transform;

        Pawn = Enemy(Engine.Prefab("Pawn"), "Pawn", 6);
        Pawn.AddComponent<EnemyPawn>();
        Pawn.AddComponent<NavMeshAgent>();
        Pawn.AddComponent<EnemyPawnStateMachine>();
        Pawn.AddComponent<EnemyHealth>().damageAmount = 20;

        Captain = Enemy(Engine.Prefab("Capitaine"), "Capitaine", 12);
        Captain.AddComponent<Enemy>().isCaptain = true;
        Captain.AddComponent<NavMeshAgent>();
        Captain.AddComponent<EnemyStateMachine>();
        Captain.AddComponent<DynamicPath>();
        Captain.AddComponent<EnemyHealth>().damageAmount = 20;
        Captain.AddComponent<Capitaine>();
        Captain.AddComponent<SpawnPawns>().ennemiPrefab = Pawn;

        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
    }

    private static void Build(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "Create Party")
        {
            new GameObject("HostButton").AddComponent<HostMode>();
        }
        if (scene.name == "Base-abaalba")
        {
            BuildBase();
        }
    }

    private static void BuildBase()
    {
        var manager = new GameObject("NetworkManager");
        manager.AddComponent<NetworkManager>();
        var transport = manager.AddComponent<UnityTransport>();
        Engine.Set(new GameObject("NetworkButton").AddComponent<Network_Button>(), "ipAddressText", Text("IpAddress"));

        var gameState = new GameObject("GameState");
        gameState.AddComponent<NetworkObject>();
        var machine = gameState.AddComponent<GameState.GameStateMachine>();
        Engine.Set(machine, "playerPrefab", Player);
        Engine.Set(machine, "searchingTextObject", TextAsset("Searching", "Searching for players..."));
        Engine.Set(machine, "pauseTextObject", TextAsset("PauseText", "Pause"));

        // The waves start ten units in front of the player, who faces +x.
        var spawn = new GameObject("Spawn").AddComponent<Spawn>();
        spawn.transform.position = new Vector3(PlayerSpawn.x + 10, 0, PlayerSpawn.z);
        spawn.zombiePrefab = Captain;
        Engine.Set(spawn, "capitainesNb", Text("Capitaines"));
        Engine.Set(spawn, "pawnsNb", Text("Pawns"));
        Engine.Set(spawn, "wavesNb", Text("Waves"));

        // The guard walks its round out of sight, behind the player.
        Guard(new Vector3(PlayerSpawn.x - 60, 0, PlayerSpawn.z), Vector3.zero, new Vector3(10, 0, 0), new Vector3(5, 0, 8));

        var refill = new GameObject("Refill");
        refill.tag = "Refill";
        refill.transform.position = PlayerSpawn;
        var water = refill.AddComponent<SphereCollider>();
        water.isTrigger = true;
        water.radius = 3;

        var trigger = new GameObject("BossSceneTrigger");
        trigger.transform.position = new Vector3(PlayerSpawn.x, PlayerSpawn.y, PlayerSpawn.z + 20);
        trigger.AddComponent<SphereCollider>();
        Engine.Set(trigger.AddComponent<BossSceneTrigger>(), "playerPrefab", Player);
    }

    /// <summary>
    /// A scene enemy, not a captain, that walks a fixed round of waypoints around its position.
    /// </summary>
    public static Enemy Guard(Vector3 position, params Vector3[] round)
    {
        var guard = Enemy(new GameObject("Guard"), "Untagged", 12);
        guard.transform.position = position;
        var enemy = guard.AddComponent<Enemy>();
        enemy.path = NewPath(new GameObject("GuardPath"), position, round);
        guard.AddComponent<NavMeshAgent>();
        guard.AddComponent<EnemyStateMachine>();
        return enemy;
    }

    /// <summary>
    /// An enemy's body, its detection zone (x scale) and its animated model.
    /// </summary>
    private static GameObject Enemy(GameObject enemy, string tag, float zone)
    {
        enemy.tag = tag;
        var body = enemy.AddComponent<SphereCollider>();
        body.center = new Vector3(0, 1, 0);
        body.radius = 1;
        var range = Child(enemy, "DetectionRange");
        range.transform.localScale = new Vector3(zone, 1, 1);
        range.AddComponent<SphereCollider>().isTrigger = true;
        Child(enemy, "zombie").AddComponent<Animator>();
        return enemy;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    private static Path NewPath(GameObject holder, Vector3 origin, params Vector3[] offsets)
    {
        var path = holder.AddComponent<Path>();
        path.waypoints = new List<Transform>();
        for (int i = 0; i < offsets.Length; i++)
        {
            var point = Child(holder, "Waypoint" + i);
            point.transform.localPosition = origin + offsets[i];
            path.waypoints.Add(point.transform);
        }
        return path;
    }

    private static TextMeshProUGUI Text(string name) => new GameObject(name).AddComponent<TextMeshProUGUI>();

    private static GameObject TextAsset(string name, string text)
    {
        var asset = Engine.Prefab(name);
        asset.AddComponent<TextMeshProUGUI>().text = text;
        return asset;
    }
}
