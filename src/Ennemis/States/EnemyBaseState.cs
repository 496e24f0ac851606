/*
 * Base for enemy states: subclasses must supply Enter and Perform, Exit does nothing unless
 * overridden, and Enemy and StateMachine are open setters.
 */
using Ennemis.States.Pawns;
using States;
using UnityEngine;
using UnityEngine.AI;


namespace Ennemis.States
{
    public abstract class EnemyBaseState : IBaseState
    {
        public abstract void Enter();
        public abstract void Perform();

        public Enemy Enemy { get; set; }
        public EnemyStateMachine StateMachine { get; set; }
        public virtual void Exit()
        {
        }
    }
}
