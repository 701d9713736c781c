namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// A repository whose entities change as a whole, e.g. with the entity they belong to.
    /// </summary>
    /// <typeparam name="TEntity">The type of contained entities.</typeparam>
    public interface IMutableRepository<out TEntity> : IRepository<TEntity>, IMutable
    {
    }
}
