/*
 * Stores a single application state value: one method replaces it and the property reads it back.
 */
namespace Zallabex.TrainingApp.Domain
{
	public sealed class ApplicationStateService : IApplicationStateProvider, IApplicationStateSelector
	{
		public ApplicationState Current { get; private set; }

		public void SetApplicationState(ApplicationState current)
		{
			Current = current;
		}
	}
}
