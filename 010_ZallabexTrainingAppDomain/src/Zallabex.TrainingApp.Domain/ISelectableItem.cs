namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides control over a user interface element which is visually
    /// associated with selection state.
    /// </summary>
    public interface ISelectableItem
    {
        /// <summary>
        /// Selects the item.
        /// </summary>
        void Select();
    }
}
