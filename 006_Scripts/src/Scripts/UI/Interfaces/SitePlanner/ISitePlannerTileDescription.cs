/*
 * Expanded or collapsed state for the site planner's right panel, plus a tile description that
 * takes a not-authenticated text with an untyped type argument.
 */
namespace Zallabex.TrainingApp.UI.SitePlanner
{
    public enum SiteplannerRightPanelState
    {
        Expanded, Collapsed
    }
    
    public interface ISitePlannerTileDescription
    {
        #region Public Methods
        
        void SetNotAuthenticatedText(object type, string text);

        #endregion
    }
}
