/*
 * Each test builds a small scene of players, guards, captains and their pawns, moves time forward
 * with Engine.Run or Engine.Frame, then checks the enemies' active states, positions, children and
 * the player's health. The physics step moves navigation agents straight across the ground plane
 * and skips any agent whose enabled flag is off, so tests switch agents off to pin an enemy in
 * place. Walls are solid sphere colliders, which the stub's ray casts stop on. Particle hits come
 * from a playing particle system striking the first solid collider within ten units ahead.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests : World
{
    /// <summary>
    /// Players are placed 1.25 units above the ground plane at y = 0, on which guards and captains
    /// stand.
    /// </summary>
    private static readonly Vector3 Eye = new Vector3(0, 1.25f, 0);

    /// <summary>
    /// A new SphereCollider is solid by default, so the stub's ray casts and OverlapSphere include
    /// this wall; at unit scale its world radius is 1.
    /// </summary>
    private static void Wall(Vector3 position)
    {
        var wall = Add<SphereCollider>("Wall");
        wall.transform.position = position;
        wall.radius = 1;
    }

    [Fact]
    public void CaptainsWalkTheirOwnCopyOfTheMovingPatrol()
    {
        // Waypoint 1 of the loaded asset must stay at zero while each captain's path copy moves,
        // which shows that every captain gets a copy of its own.
        var asset = Resources.Load<Path>("Prefab/Ennemis/Patrouilles/PatrouilleDyna");
        var captain = Spawned(Scenes.Captain, new Vector3(100, 0, 0)).GetComponent<Enemy>();
        var other = Spawned(Scenes.Captain, new Vector3(-100, 0, 0)).GetComponent<Enemy>();
        Engine.Run(0.1f);
        Assert.NotSame(captain.path, other.path);
        Assert.Equal(Vector3.zero, asset.waypoints[1].position);
        var spot = captain.path.waypoints[1].position;
        Assert.InRange(Vector3.Distance(spot, captain.transform.position), 0, 50);
        Assert.Equal(0, spot.y);

        // Twelve seconds later the copy's waypoint has moved, but no more than 50 units from where
        // it was.
        Engine.Run(12);
        Assert.NotEqual(spot, captain.path.waypoints[1].position);
        Assert.InRange(Vector3.Distance(spot, captain.path.waypoints[1].position), 0, 50);
    }

    [Fact]
    public void GuardSometimesLooksLeftRightAndBackBeforeGoingOn()
    {
        var guard = Scenes.Guard(Vector3.zero, Vector3.zero, new Vector3(0, 0, 4));
        var machine = guard.enemyStateMachine;
        // Entering LookingAround is not certain on any given frame, so the wait is capped at 5000
        // frames. The machine is read again each frame, and may be null before the guard creates
        // it.
        for (int i = 0; i < 5000 && !(machine?.ActiveState is LookingAround); i++)
        {
            Engine.Frame(Frame);
            machine = guard.enemyStateMachine;
        }
        Assert.IsType<LookingAround>(machine.ActiveState);
        var start = guard.transform.rotation;
        float left = 0, right = 0;
        while (machine.ActiveState is LookingAround)
        {
            Engine.Frame(Frame);
            // Wraps the yaw change into -180 to 180: a start of 10 and a yaw of 325 give (325 - 10
            // + 540) % 360 - 180 = -45.
            float turn = (guard.transform.rotation.eulerAngles.y - start.eulerAngles.y + 540) % 360 - 180;
            left = System.Math.Min(left, turn);
            right = System.Math.Max(right, turn);
        }
        // The guard swings about 45 degrees each way, then returns to the same PatrolState
        // instance.
        Assert.InRange(left, -45.5f, -43);
        Assert.InRange(right, 43, 45.5f);
        Assert.Same(machine.PatrolState, machine.ActiveState);
    }

    [Fact]
    public void GuardNoticesChasesAndHitsAPlayerInSight()
    {
        var player = Spawned(Scenes.Player, Eye + new Vector3(0, 0, 10));
        var guard = Scenes.Guard(Vector3.zero, Vector3.zero, new Vector3(0, 0, -5));
        // A player ten units ahead is noticed within half a second; the guard then chases it and
        // gains a child named "Surpris(Clone)".
        Engine.Run(0.5f);
        Assert.IsType<FollowGameObject>(guard.enemyStateMachine.ActiveState);
        Assert.NotNull(guard.transform.Find("Surpris(Clone)"));
        Engine.Run(3);
        float health = player.GetComponent<PlayerStats>().health;
        // Health stays a whole multiple of ten, so each hit removes a multiple of ten.
        Assert.True(health < 100 && health % 10 == 0);
        Assert.True(guard.transform.Find("zombie").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Attack"));
    }

    [Fact]
    public void SightFillsFasterNearAndCentredAndDrainsOutOfSight()
    {
        Spawned(Scenes.Player, Eye);
        var near = Scenes.Guard(new Vector3(0, 0, -8));
        var far = Scenes.Guard(new Vector3(12, 0, -20));
        // With the state machine behaviours disabled, the guards do not walk, yet sight still sets
        // their active state. The near guard, 8 units from the player, reaches the chase within
        // 0.5 s. The far guard, about 23.4 units away and off to the side, reaches it only within
        // 4.5 s.
        near.GetComponent<EnemyStateMachine>().enabled = far.GetComponent<EnemyStateMachine>().enabled = false;
        Engine.Run(0.5f);
        Assert.IsType<FollowGameObject>(near.enemyStateMachine.ActiveState);
        Assert.Null(far.enemyStateMachine.ActiveState);
        Engine.Run(4);
        Assert.IsType<FollowGameObject>(far.enemyStateMachine.ActiveState);

        // A chasing guard that stands and loses sight goes back to patrol after five seconds.
        var guard = Scenes.Guard(new Vector3(20, 0, 0), Vector3.zero);
        Engine.Run(0.1f);
        Assert.IsType<Patrol>(guard.enemyStateMachine.ActiveState);
        // A yaw of -90 turns the guard at x = 20 toward the player at the origin.
        guard.transform.rotation = Quaternion.Euler(0, -90, 0);
        Engine.Run(0.5f);
        Assert.IsType<FollowGameObject>(guard.enemyStateMachine.ActiveState);
        guard.Agent.enabled = false;
        // The wall at x = 15 blocks the line of sight. 4.5 s from here is short of the five
        // seconds, and 5.3 s is past them.
        Wall(new Vector3(15, 1, 0));
        Engine.Run(4.5f);
        Assert.IsType<FollowGameObject>(guard.enemyStateMachine.ActiveState);
        Engine.Run(0.8f);
        Assert.IsType<Patrol>(guard.enemyStateMachine.ActiveState);
    }

    [Fact]
    public void ZoneNoticesAPlayerBehindUnlessCrouchingAndHearsAHiddenOne()
    {
        var player = Spawned(Scenes.Player, Eye + new Vector3(0, 0, -4.5f));
        var guard = Scenes.Guard(Vector3.zero);
        guard.GetComponent<EnemyStateMachine>().enabled = false;
        // Holding LeftControl keeps the player behind the guard unnoticed for a whole second; once
        // it is released, the guard notices within 0.1 s.
        Engine.Hold(KeyCode.LeftControl, true);
        Engine.Run(1);
        Assert.Null(guard.enemyStateMachine.ActiveState);
        Engine.Hold(KeyCode.LeftControl, false);
        Engine.Run(0.1f);
        Assert.IsType<FollowGameObject>(guard.enemyStateMachine.ActiveState);

        var deaf = Scenes.Guard(new Vector3(50, 0, 0));
        deaf.GetComponent<EnemyStateMachine>().enabled = false;
        player.transform.position = Eye + new Vector3(50, 0, -5);
        // The wall stands between the second guard and the player. The guard stays unaware, yet
        // within 0.3 s it moves more than half a unit toward the player.
        Wall(new Vector3(50, 0.6f, -2.5f));
        Engine.Run(0.3f);
        Assert.Null(deaf.enemyStateMachine.ActiveState);
        Assert.True(deaf.transform.position.z < -0.5f);
    }

    [Fact]
    public void PatrolWithoutWaypointsStops()
    {
        var guard = Scenes.Guard(Vector3.zero);
        Engine.Run(2);
        // With no waypoints, the guard turns its state machine off without moving from its spawn
        // point.
        Assert.False(guard.enemyStateMachine.enabled);
        Assert.Equal(Vector3.zero, guard.transform.position);
    }

    [Fact]
    public void PawnsFollowTheirCaptainAttackWithItAndPanicWithoutIt()
    {
        var captain = Spawned(Scenes.Captain, Vector3.zero);
        Engine.Run(2);
        var pawns = EnemyPawn.pawns.Select(p => p.GetComponent<EnemyPawn>()).ToList();
        // Within two seconds the captain has between 10 and 30 pawns, all following it.
        Assert.InRange(pawns.Count, 10, 30);
        Assert.All(pawns, p => Assert.Same(captain, p.target));
        Assert.All(pawns, p => Assert.IsType<FollowTarget>(p.GetComponent<EnemyPawnStateMachine>().ActiveState));

        var player = Spawned(Scenes.Player, captain.transform.position + new Vector3(0, 1.25f, 12));
        var enemy = captain.GetComponent<Enemy>();
        // The captain is forced into a chase and held still; its pawns switch to Attack within 0.6
        // s. Three seconds of attacks then take between 0.5 and 20 health.
        enemy.enemyStateMachine.ChangeState(new FollowGameObject(player));
        enemy.Agent.enabled = false;
        Engine.Run(0.6f);
        Assert.All(pawns, p => Assert.IsType<Attack>(p.GetComponent<EnemyPawnStateMachine>().ActiveState));
        Engine.Run(3);
        Assert.InRange(player.GetComponent<PlayerStats>().health, 80, 99.5f);

        // 1000 damage kills the captain. Its pawns panic, and within 10.5 s none of them is left
        // in the list.
        captain.GetComponent<EnemyHealth>().TakeDamage(1000);
        Engine.Run(0.1f);
        Assert.All(pawns, p => Assert.IsType<Panic>(p.GetComponent<EnemyPawnStateMachine>().ActiveState));
        Engine.Run(10.5f);
        Assert.Empty(EnemyPawn.pawns);
    }

    [Fact]
    public void PawnsTakeTheNearestCaptainAndFollowAnotherAfterPanicking()
    {
        var far = Spawned(Scenes.Captain, new Vector3(200, 0, 0));
        var captain = Spawned(Scenes.Captain, Vector3.zero);
        var middle = Spawned(Scenes.Captain, new Vector3(50, 0, 0));
        Engine.Run(0.7f);
        var pawns = EnemyPawn.pawns.Select(p => p.GetComponent<EnemyPawn>()).ToList();
        // Each pawn's target must be the captain nearest to it, measured afresh over the
        // capitaines list.
        Assert.All(pawns, p => Assert.Same(EnemyPawn.capitaines.OrderBy(c => Vector3.Distance(c.transform.position, p.transform.position)).First(), p.target));

        var mine = pawns.Where(p => p.target == captain).ToList();
        var player = Spawned(Scenes.Player, new Vector3(0, 1.25f, -40));
        captain.GetComponent<Enemy>().enemyStateMachine.ChangeState(new FollowGameObject(player));
        Engine.Run(0.6f);
        captain.GetComponent<EnemyHealth>().TakeDamage(1000);
        Engine.Run(0.1f);
        Assert.All(mine, p => Assert.IsType<Panic>(p.GetComponent<EnemyPawnStateMachine>().ActiveState));
        // After 5.2 s of panic, the dead captain's pawns follow one of the two remaining captains.
        Engine.Run(5.2f);
        Assert.All(mine, p => Assert.IsType<FollowTarget>(p.GetComponent<EnemyPawnStateMachine>().ActiveState));
        Assert.All(mine, p => Assert.Contains(p.target, new[] { far, middle }));
    }

    [Fact]
    public void PawnThatSeesAPlayerAlertsItsNeighboursAndCaptain()
    {
        var captain = Spawned(Scenes.Captain, Vector3.zero).GetComponent<Enemy>();
        Engine.Run(0.1f);
        var player = Spawned(Scenes.Player, Eye + new Vector3(0, 0, -12.5f));
        var pawns = EnemyPawn.pawns.Select(p => p.GetComponent<EnemyPawn>()).ToList();
        // All pawns are frozen far away, except two: pawn 0 is 2.5 units from the player and pawn
        // 1 is 6 units from it.
        foreach (var p in pawns)
        {
            p.Agent.enabled = false;
            p.transform.position = new Vector3(30, 0, 30);
        }
        pawns[0].transform.position = new Vector3(0, 0, -10);
        pawns[1].transform.position = new Vector3(0, 0, -6.5f);
        captain.Agent.enabled = false;
        // The loop stops once pawn 1 reports a detection, or after 1000 frames; both pawns must
        // then hold the player, while the captain still patrols.
        for (int i = 0; i < 1000 && !pawns[1].playerDetected; i++)
        {
            Engine.Frame(Frame);
        }
        Assert.Same(player, pawns[0].playerRef);
        Assert.Same(player, pawns[1].playerRef);
        Assert.IsType<Patrol>(captain.enemyStateMachine.ActiveState);

        // Moving the captain 2 units from pawn 1 must bring it into a chase within 150 frames.
        captain.transform.position = new Vector3(0, 0, -4.5f);
        for (int i = 0; i < 150 && !(captain.enemyStateMachine.ActiveState is FollowGameObject); i++)
        {
            Engine.Frame(Frame);
        }
        Assert.IsType<FollowGameObject>(captain.enemyStateMachine.ActiveState);
    }

    [Fact]
    public void WaterHitsWearEnemiesDownAndLeaveAReplacement()
    {
        // The target has a default sphere collider of radius 0.5 at the origin and is listed as a
        // pawn, so the player's stream five units away can hit it.
        var target = new GameObject("Target") { tag = "Pawn" };
        target.AddComponent<SphereCollider>();
        var health = target.AddComponent<EnemyHealth>();
        health.damageAmount = 40;
        health.replacementPrefab = Engine.Prefab("Puddle");
        EnemyPawn.pawns.Add(target);
        Spawned(Scenes.Player, new Vector3(0, 0, -5));
        Engine.Hold(KeyCode.Mouse0, true);
        Engine.Run(2 * Frame);
        // Two frames of hits leave 20 health, and the third frame destroys the target. The
        // destroyed object then compares equal to null, and it is dropped from the pawn list.
        Assert.Equal(20, health.currentHealth);
        Engine.Frame(Frame);
        Assert.True(target == null);
        Assert.Empty(EnemyPawn.pawns);
        // The replacement appears at (0, 3, 0), not at the target's position.
        Assert.Equal(new Vector3(0, 3, 0), GameObject.Find("Puddle(Clone)").transform.position);
    }
}
