// Stand-in for Zenject (Extenject dependency injection): the factory that BindFactory binds.
namespace Zenject
{
    public class PlaceholderFactory<TParam, TValue>
    {
        [Inject]
        private DiContainer _container;

        /// <summary>Builds a new TValue in the container the factory is bound in, the argument filling a parameter of its type.</summary>
        public virtual TValue Create(TParam param) =>
            (TValue)_container.Instantiate(typeof(TValue), null, Arguments.Typed(typeof(TParam), param));
    }
}
