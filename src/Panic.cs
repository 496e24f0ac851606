using Ennemis.States.Pawns;
using UnityEngine;

/// <summary>
/// The pawn runs to random spots near it for duration seconds, then follows its target again, or
/// dies when no captain is left.
/// </summary>
public class Panic : EnemyPawnBaseState
{
    private float duration;
    private bool dieAfter;
    private float timer;
    private float delai;

    public Panic(float duration) : this(duration, false)
    {
    }

    public Panic(float duration, bool dieAfter)
    {
        this.duration = duration;
        this.dieAfter = dieAfter;
    }

    public override void Enter()
    {
        delai = 1f;
    }

    public override void Perform()
    {
        timer += Time.deltaTime;
        delai += Time.deltaTime;
        if (timer >= duration)
        {
            if (dieAfter)
            {
                EnemyPawn.health.TakeDamage(EnemyPawn.health.currentHealth);
            }
            else
            {
                StateMachine.ChangeState(StateMachine.followTarget);
            }
            return;
        }

        // A new spot every second.
        if (delai >= 1f)
        {
            Vector3 spot = Random.insideUnitSphere * 5;
            EnemyPawn.Agent.SetDestination(EnemyPawn.transform.position + new Vector3(spot.x, 0, spot.z));
            delai = 0;
        }
    }
}
