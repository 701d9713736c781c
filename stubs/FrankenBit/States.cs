// Stand-in for FrankenBit.Utilities (FrankenBit's state machine library): ready-made states.
namespace FrankenBit.Utilities
{
    using System;

    /// <summary>A state made of delegates; without a Completed delegate it completes at once.</summary>
    public sealed class ActionState : IState
    {
        public Func<bool> Completed { get; set; }

        public Action Enter { get; set; }

        public Action Exit { get; set; }

        bool IState.Completed => Completed?.Invoke() ?? true;

        void IState.Enter() => Enter?.Invoke();

        void IState.Exit() => Exit?.Invoke();

        void IState.Update(float deltaTime)
        {
        }
    }

    /// <summary>Completes when the given number of seconds has been passed to Update since it was entered.</summary>
    public sealed class DelayState : IState
    {
        private readonly float _duration;
        private float _elapsed;

        public DelayState(float duration) => _duration = duration;

        public bool Completed => _elapsed >= _duration;

        public void Enter() => _elapsed = 0f;

        public void Exit()
        {
        }

        public void Update(float deltaTime) => _elapsed += deltaTime;
    }

    /// <summary>Subscribes when entered; completes when the sequence completes or fails, keeping its last value.</summary>
    public sealed class ObservableState<T> : IState, IObserver<T>
    {
        private readonly IObservable<T> _source;
        private IDisposable _subscription;

        public ObservableState(IObservable<T> source) =>
            _source = source ?? throw new ArgumentNullException(nameof(source));

        public bool Completed { get; private set; }

        public T LastValue { get; private set; }

        public void Enter()
        {
            Completed = false;
            LastValue = default;
            _subscription = _source.Subscribe(this);
        }

        public void Exit()
        {
            _subscription?.Dispose();
            _subscription = null;
        }

        public void Update(float deltaTime)
        {
        }

        void IObserver<T>.OnNext(T value) => LastValue = value;

        void IObserver<T>.OnError(Exception error) => Completed = true;

        void IObserver<T>.OnCompleted() => Completed = true;
    }
}
