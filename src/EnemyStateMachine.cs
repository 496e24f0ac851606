/*
 * Enemy state machine that starts in a single Patrol state and gives every active state its
 * machine and its Enemy.
 */
using Ennemis.States;
using States;

public class EnemyStateMachine : BaseStateMachine<EnemyBaseState>
{
    public Patrol PatrolState { get; private set; }

    protected override void Initialize()
    {
        // Created once and kept, so later returns to patrol all use this same instance and its
        // saved waypoint index.
        PatrolState = new Patrol();

        ChangeState(PatrolState);
    }

    protected override void FillActiveState()
    {
        // States reach the machine and the Enemy only through these two properties.
        ActiveState.StateMachine = this;
        ActiveState.Enemy = GetComponent<Enemy>();
    }
}
