// Stand-in for FrankenBit.Utilities (FrankenBit's state machine library): a state that runs a state machine of its own.
namespace FrankenBit.Utilities
{
    using System;

    /// <summary>
    /// Entering restarts the inner machine at <see cref="DefaultState.Enter"/>; each Update updates it; the state is
    /// Completed once the inner machine reaches <see cref="DefaultState.Exit"/>. Exiting first exits the inner
    /// state that is still current, so nested states are left from the inside out.
    /// </summary>
    public abstract class MachineStateBase : IState
    {
        private readonly StateMachine _machine = new StateMachine();

        public event Action<IState, IState> Transitioning
        {
            add => _machine.Transitioning += value;
            remove => _machine.Transitioning -= value;
        }

        public bool Completed => _machine.Current == DefaultState.Exit;

        public void Enter()
        {
            _machine.Restart();
            OnEnter();
        }

        public void Exit()
        {
            _machine.Stop();
            OnExit();
        }

        public void Update(float deltaTime) => OnUpdate(deltaTime);

        protected IStateTransition<TSource, TTarget> AddTransition<TSource, TTarget>(TSource source, TTarget target)
            where TSource : class, IState
            where TTarget : class, IState
            => _machine.AddTransition(source, target);

        protected virtual void OnEnter()
        {
        }

        protected virtual void OnExit()
        {
        }

        protected virtual void OnUpdate(float deltaTime) => _machine.Update(deltaTime);
    }
}
