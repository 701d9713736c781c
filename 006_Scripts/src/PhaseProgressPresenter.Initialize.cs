namespace Zallabex.TrainingApp.UI.Workflows
{
    public sealed partial class PhaseProgressPresenter
    {
        public void Initialize()
        {
            // Pushes each progress change the service raises into the _progress observer.
            _service.ProgressChanged += _progress.OnNext;
        }
    }
}
