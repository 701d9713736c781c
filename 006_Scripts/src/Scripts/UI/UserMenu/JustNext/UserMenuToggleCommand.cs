/*
 * Single object exposing both the invoker and the Invoked event. Invoke does nothing when nobody
 * has subscribed.
 */
using System;

namespace Zallabex.TrainingApp.UI
{
    internal sealed class UserMenuToggleCommand : IUserMenuToggleCommand, IUserMenuToggleCommandInvocation
    {
        public event Action Invoked;

        public void Invoke() { Invoked?.Invoke(); }
    }
}
