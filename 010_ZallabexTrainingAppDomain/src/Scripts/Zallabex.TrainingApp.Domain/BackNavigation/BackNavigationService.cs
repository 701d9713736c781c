/*
 * Calling NavigateBack raises NavigatingBack for the current subscribers, and does nothing if
 * there are none.
 */
using System;

namespace Zallabex.TrainingApp.Domain
{
	public sealed class BackNavigationService : IBackNavigationNotificationService, IBackNavigationRequestService
	{
		public event Action NavigatingBack;

		public void NavigateBack()
		{
			NavigatingBack?.Invoke();
		}
	}
}
