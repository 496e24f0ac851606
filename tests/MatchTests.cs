/*
 * Plays whole matches of the base scene and checks how they end: the searching screen before a
 * session, the host's spawn, timed enemy waves, win and game-over scene changes, pausing and the
 * boss trigger. The World constructor empties the static enemy and player lists before each test.
 * Most tests start from HostedBase. Time moves only through Engine.Run and Engine.Frame, so each
 * timing check runs just short of, then just past, the moment it expects.
 */
using System.Linq;
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

public class MatchTests : World
{
    private static string Text(string name) => GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;

    private static GameState.GameStateMachine Machine => GameObject.Find("GameState").GetComponent<GameState.GameStateMachine>();

    private static void KillEveryEnemy()
    {
        // Both static lists are copied first, captains before pawns, so any removal from them
        // during TakeDamage cannot break the enumeration.
        foreach (var enemy in EnemyPawn.capitaines.Concat(EnemyPawn.pawns).ToList())
        {
            enemy.GetComponent<EnemyHealth>().TakeDamage(1000);
        }
    }

    [Fact]
    public void MatchSearchesUntilTheSessionThenSpawnsThePlayer()
    {
        SceneManager.LoadScene("Base-abaalba");
        Engine.Run(0.5f);
        Assert.NotNull(GameObject.Find("Searching(Clone)"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Player"));

        Network.StartHost();
        Engine.Run(0.1f);
        var player = Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
        Assert.Equal(Scenes.PlayerSpawn, player.transform.position);
        Assert.True(player.GetComponent<NetworkObject>().IsSpawned);
        // Ten seconds after the host starts, the state machine is in its Wave state and the
        // searching object is gone.
        Engine.Run(10);
        Assert.IsType<GameState.Wave>(Machine.ActiveState);
        Assert.Null(GameObject.Find("Searching(Clone)"));
    }

    [Fact]
    public void WaveSpawnsCaptainsWithTheirPawns()
    {
        HostedBase();
        // HostedBase has already run 0.06 s, so there is no captain at about 9.56 s but there are
        // five by 12.56 s.
        Engine.Run(9.5f);
        Assert.Empty(EnemyPawn.capitaines);
        Engine.Run(3);
        Assert.Equal(5, EnemyPawn.capitaines.Count);
        // The pawn count is random but repeatable, because World seeds Random with 7; only a range
        // and speeds of 5 or 6 are checked.
        Assert.InRange(EnemyPawn.pawns.Count, 50, 150);
        Assert.All(EnemyPawn.pawns, p => Assert.Contains(p.GetComponent<NavMeshAgent>().speed, new[] { 5f, 6f }));
        Assert.Equal("5", Text("Capitaines"));
        Assert.Equal(EnemyPawn.pawns.Count.ToString(), Text("Pawns"));
        Assert.Equal("2", Text("Waves"));
    }

    [Fact]
    public void WinComesOnlyAfterTheLastWaveWithOneMoreCaptain()
    {
        var player = HostedBase();
        // With maxWave at 2, clearing the first wave keeps the base scene. The second wave, 12.6 s
        // later, has six captains against five.
        GameObject.Find("Spawn").GetComponent<Spawn>().maxWave = 2;
        Engine.Run(12.5f);
        KillEveryEnemy();
        Engine.Run(0.5f);
        Assert.Equal("Base-abaalba", Scene);
        Engine.Run(12.6f);
        Assert.Equal(6, EnemyPawn.capitaines.Count);
        KillEveryEnemy();
        Engine.Run(0.1f);
        Assert.Equal("WinBoss", Scene);
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
        // detect.
        Assert.True(player == null);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
    }

    [Fact]
    public void DeadPlayerEndsTheMatchAfterTwoSeconds()
    {
        var player = HostedBase();
        player.GetComponent<PlayerStats>().TakeDamage(100);
        // The scene holds at 1.9 s while the cursor is already unlocked; at 2.1 s in total,
        // GameOver loads.
        Engine.Run(1.9f);
        Assert.Equal("Base-abaalba", Scene);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Engine.Run(0.2f);
        Assert.Equal("GameOver", Scene);
        Assert.True(player == null);
    }

    [Fact]
    public void EveryConnectedPlayerMustDieOnceToLose()
    {
        var player = HostedBase();
        // A second client id means a single death is not enough: three hits of 60 kill the host,
        // yet the base scene remains.
        Network.ConnectedClients.Add(1);
        var stats = player.GetComponent<PlayerStats>();
        for (int i = 0; i < 3; i++)
        {
            stats.TakeDamage(60);
        }
        Engine.Run(3);
        Assert.Equal("Base-abaalba", Scene);
        Assert.True(player.transform.Find("Weapon").GetComponent<WeaponController>().dead);
        Assert.True(player.GetComponent<waterRefill>().dead);

        Spawned(Scenes.Player, Vector3.zero).GetComponent<PlayerStats>().TakeDamage(100);
        Engine.Run(2.2f);
        Assert.Equal("GameOver", Scene);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        HostedBase();
        Engine.Hold(KeyCode.Escape, true);
        Engine.Frame(Frame);
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameObject.Find("PauseText(Clone)"));
        float paused = Time.time;
        Engine.Run(1);
        Assert.Equal(paused, Time.time);

        // Escape is still held from pausing, so it is released and pressed again to give a fresh
        // press that resumes.
        Engine.Hold(KeyCode.Escape, false);
        Engine.Frame(Frame);
        Engine.Hold(KeyCode.Escape, true);
        Engine.Frame(Frame);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("PauseText(Clone)"));
    }

    [Fact]
    public void TouchingTheBossTriggerTakesThePlayersToTheBossFight()
    {
        var player = HostedBase();
        player.transform.position = GameObject.Find("BossSceneTrigger").transform.position;
        Engine.Frame(Frame);
        Assert.Equal("BossFight", Scene);
        Assert.Equal(new Vector3(0, 1, 0), player.transform.position);
    }
}
