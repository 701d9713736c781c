// Stand-in for FrankenBit.Utilities (FrankenBit's state machine library): the state interface and the default states.
namespace FrankenBit.Utilities
{
    public interface IState
    {
        bool Completed { get; }

        void Enter();

        void Exit();

        void Update(float deltaTime);
    }

    /// <summary>Marker states: a machine starts at Enter, is done at Exit; a transition from Any leaves every state but Exit.</summary>
    public static class DefaultState
    {
        public static IState Enter { get; } = new Marker(nameof(Enter));

        public static IState Exit { get; } = new Marker(nameof(Exit));

        public static IState Any { get; } = new Marker(nameof(Any));

        private sealed class Marker : IState
        {
            private readonly string _name;

            internal Marker(string name) => _name = name;

            public bool Completed => true;

            public void Enter()
            {
            }

            public void Exit()
            {
            }

            public void Update(float deltaTime)
            {
            }

            public override string ToString() => "DefaultState." + _name;
        }
    }
}
