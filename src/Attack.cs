/*
 * Makes an enemy pawn chase and strike the player nearest to it. Enter raises the agent speed and
 * picks that player. Perform re-aims the agent every 0.2 s and hands off to a panic state if the
 * pawn has no target. It also knocks the player back and damages them at most once per 0.8 s
 * window.
 */
using UnityEngine;
using Ennemis.States.Pawns;

public class Attack : EnemyPawnBaseState
{
    GameObject nearestPlayer;
    float delai;
    float attackDelai;
    bool canAttack;

    private PlayerStats stats;
    public override void Enter()
    {
        EnemyPawn.Agent.speed = 8;

        if (Enemy.players != null)
        {
            // Seeding with the first player and using a strict less-than keeps the earliest entry
            // on ties; distances 5, 3, 3 pick the second player.
            float distanceFromNearest = Vector3.Distance(EnemyPawn.transform.position, Enemy.players[0].transform.position);
            nearestPlayer = Enemy.players[0];
            foreach (GameObject player in Enemy.players)
            {
                float distance = Vector3.Distance(EnemyPawn.transform.position, player.transform.position);
                if (distance < distanceFromNearest)
                {
                    distanceFromNearest = distance;
                    nearestPlayer = player;
                }
            }
            stats = nearestPlayer.GetComponent<PlayerStats>();
        }
    }

    public override void Perform()
    {
        delai += Time.deltaTime;
        if (delai > 0.2f)
        {
            EnemyPawn.Agent.SetDestination(nearestPlayer.transform.position);
            delai = 0;
        }

        if (EnemyPawn.target == null)
        {
            if (EnemyPawn.capitaines.Count >= 1)
            {
                EnemyPawn.target = EnemyPawn.capitaines[0];
                StateMachine.ChangeState(new Panic(5f));
                return;
            }
            else
            {
                EnemyPawn.target = EnemyPawn.gameObject;
                StateMachine.ChangeState(new Panic(10f, true));
                return;
            }
        }

        // Compares the runtime type name as a string; no return follows, so the attack code below
        // still runs this frame.
        if (EnemyPawn.target.GetComponent<Enemy>().enemyStateMachine.ActiveState.GetType().ToString() != "FollowGameObject")
        {
            StateMachine.ChangeState(StateMachine.followTarget);
        }
     

        attackDelai += Time.deltaTime;
        // The timer resets after each window even when the player is out of range, so a missed
        // chance waits another 0.8 s.
        if (attackDelai > 0.8f && canAttack == false)
        {
            canAttack = true;
        }

        if (canAttack == true)
        {
            if (Vector3.Distance(EnemyPawn.transform.position, nearestPlayer.transform.position) < 3)
            {
                Vector3 vecteur = (nearestPlayer.transform.position - EnemyPawn.transform.position).normalized;
                // Replacing y after normalizing lifts the knockback; direction (1,0,0) becomes
                // (1,0.3,0), giving force (100,30,0).
                vecteur.y = 0.3f;
                nearestPlayer.GetComponent<Rigidbody>().AddForce(vecteur * 100);
                stats.TakeDamage(0.5f);
            }
            attackDelai = 0;
            canAttack = false;
        }
    }
}
