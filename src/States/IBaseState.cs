/*
 * Contract implemented by the enemy, pawn and game states: Enter, Perform and Exit.
 */
namespace States
{
    public interface IBaseState
    {
        public void Enter();
        public void Perform();
        public void Exit();
    }
}
