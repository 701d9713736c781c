/*
 * Commands to toggle playback, seek to a position, and read the current seek position.
 */
namespace Zallabex.TrainingApp.Domain.Workflows
{
    public interface IWorkflowVideoControlService
    {
        void PlayPauseToggle(bool value);
        
        void SeekTo(float value);
        
        float GetCurrentSeekPosition();
    }
}
