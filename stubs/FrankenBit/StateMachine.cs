// Stand-in for FrankenBit.Utilities (FrankenBit's state machine library): the state machine and its transitions.
namespace FrankenBit.Utilities
{
    using System;
    using System.Collections.Generic;

    public interface IStateTransition<TSource, TTarget>
    {
        /// <summary>Replaces the default condition (the source is Completed); several calls must all hold.</summary>
        IStateTransition<TSource, TTarget> When(Func<TSource, bool> condition);

        /// <summary>Runs after the source is exited and before the target is entered.</summary>
        IStateTransition<TSource, TTarget> OnTransition(Action<TSource, TTarget> action);
    }

    /// <summary>
    /// Starts at <see cref="DefaultState.Enter"/>. Each Update runs the current state, then takes at most one
    /// transition: those from <see cref="DefaultState.Any"/> first, then those from the current state, each group
    /// in the order added. Taking it exits the source, runs the OnTransition callbacks and enters the target
    /// (a transition to the same state re-enters it). <see cref="DefaultState.Exit"/> is final.
    /// </summary>
    public class StateMachine
    {
        private readonly List<Transition> _transitions = new List<Transition>();

        internal IState Current { get; private set; } = DefaultState.Enter;

        internal event Action<IState, IState> Transitioning;

        public IStateTransition<TSource, TTarget> AddTransition<TSource, TTarget>(TSource source, TTarget target)
            where TSource : class, IState
            where TTarget : class, IState
        {
            var transition = new Transition<TSource, TTarget>(
                source ?? throw new ArgumentNullException(nameof(source)),
                target ?? throw new ArgumentNullException(nameof(target)));
            _transitions.Add(transition);
            return transition;
        }

        public void Update(float deltaTime)
        {
            var source = Current;
            source.Update(deltaTime);
            if (source != Current || source == DefaultState.Exit) return;

            var transition = Find(DefaultState.Any) ?? Find(source);
            if (transition == null) return;

            source.Exit();
            Current = transition.Target;
            transition.Run(source);
            Transitioning?.Invoke(source, Current);
            Current.Enter();
        }

        internal void Restart() => Current = DefaultState.Enter;

        internal void Stop()
        {
            var current = Current;
            Current = DefaultState.Exit;
            if (current != DefaultState.Exit && current != DefaultState.Enter) current.Exit();
        }

        private Transition Find(IState source)
        {
            foreach (var transition in _transitions)
            {
                if (transition.Source == source && transition.Holds(Current)) return transition;
            }

            return null;
        }

        private abstract class Transition
        {
            internal abstract IState Source { get; }

            internal abstract IState Target { get; }

            internal abstract bool Holds(IState current);

            internal abstract void Run(IState current);
        }

        private sealed class Transition<TSource, TTarget> : Transition, IStateTransition<TSource, TTarget>
            where TSource : class, IState
            where TTarget : class, IState
        {
            private readonly TSource _source;
            private readonly TTarget _target;
            private readonly List<Func<TSource, bool>> _conditions = new List<Func<TSource, bool>>();
            private Action<TSource, TTarget> _actions;

            internal Transition(TSource source, TTarget target)
            {
                _source = source;
                _target = target;
            }

            internal override IState Source => _source;

            internal override IState Target => _target;

            public IStateTransition<TSource, TTarget> When(Func<TSource, bool> condition)
            {
                _conditions.Add(condition ?? throw new ArgumentNullException(nameof(condition)));
                return this;
            }

            public IStateTransition<TSource, TTarget> OnTransition(Action<TSource, TTarget> action)
            {
                _actions += action ?? throw new ArgumentNullException(nameof(action));
                return this;
            }

            internal override bool Holds(IState current)
            {
                var source = (TSource)current;
                if (_conditions.Count == 0) return source.Completed;
                foreach (var condition in _conditions)
                {
                    if (!condition(source)) return false;
                }

                return true;
            }

            internal override void Run(IState current) => _actions?.Invoke((TSource)current, _target);
        }
    }
}
