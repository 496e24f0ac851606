/*
 * Keeps an enemy pawn trailing its target, checking every 0.2 s. A missing target starts a panic
 * state, and the destination is refreshed only beyond 2.5 units.
 */
using UnityEngine;
using Ennemis.States.Pawns;

public class FollowTarget : EnemyPawnBaseState
{
    float delai;
    public override void Enter()
    {

    }

    public override void Perform()
    {
        delai += Time.deltaTime;
        if (delai > 0.2f)
        {

            if (EnemyPawn.target == null)
            {
                if (EnemyPawn.capitaines.Count >= 1)
                {
                    EnemyPawn.target = EnemyPawn.capitaines[0];
                    StateMachine.ChangeState(new Panic(5f));
                }
                else
                {
                    EnemyPawn.target = EnemyPawn.gameObject;
                    StateMachine.ChangeState(new Panic(10f, true));
                }
            }

            // Within 2.5 units the agent keeps its previous destination, so the pawn stops short
            // of the target.
            if (Vector3.Distance(EnemyPawn.transform.position, EnemyPawn.target.transform.position) > 2.5f)
            {
                EnemyPawn.Agent.SetDestination(EnemyPawn.target.transform.position);
            }

            delai = 0;
        }
    }
}
