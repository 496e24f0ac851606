/*
 * Generic networked state machine: subclasses set things up in Initialize, called from Start, and
 * Update calls Perform on the active state each frame. ChangeState exits the old state, then for a
 * non-null new state runs FillActiveState before Enter; passing null leaves no active state.
 */
using Unity.Netcode;
using UnityEngine;

namespace States
{
    public abstract class BaseStateMachine<T> : NetworkBehaviour where T : IBaseState
    {
        public T ActiveState { get; private set; }

        protected virtual void Start()
        {
            Initialize();
        }

        protected virtual void Update()
        {
            ActiveState?.Perform();
        }

        protected abstract void Initialize();

        public void ChangeState(T newState)
        {
            ActiveState?.Exit();
            ActiveState = newState;
            if (ActiveState == null) return;
            FillActiveState();
            ActiveState.Enter();
        }

        protected abstract void FillActiveState();
    }
}
