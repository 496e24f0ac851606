/*
 * Pawn states follow the same shape: Enter and Perform are abstract, Exit is an empty default, and
 * both references are publicly settable.
 */
using States;

namespace Ennemis.States.Pawns
{
    public abstract class EnemyPawnBaseState : IBaseState
    {
        public abstract void Enter();
        public abstract void Perform();

        public EnemyPawn EnemyPawn { get; set; }
        public EnemyPawnStateMachine StateMachine { get; set; }
        public virtual void Exit()
        {
        }
    }
}
