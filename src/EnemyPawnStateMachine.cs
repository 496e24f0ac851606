/*
 * Runs an enemy pawn's states, starting in one shared FollowTarget and giving each newly active
 * state this machine and its EnemyPawn component.
 */
using Ennemis.States.Pawns;
using States;

public class EnemyPawnStateMachine : BaseStateMachine<EnemyPawnBaseState>
{
    public FollowTarget followTarget;

    protected override void Initialize()
    {
        followTarget = new FollowTarget();
        ChangeState(followTarget);
    }

    protected override void FillActiveState()
    {
        ActiveState.StateMachine = this;
        ActiveState.EnemyPawn = GetComponent<EnemyPawn>();
    }
}
