/*
 * A video slice that reports aspect ratio, width and height, reads and sets the seek position, and
 * plays or pauses by a flag.
 */
namespace Zallabex.TrainingApp.UI
{
    public interface IVideoClipSlice
    {

        float AspectRatio { get; }
        float Width { get; }
        float Height { get; }

        float GetCurrentSeek();
        void Seek(float value);
        void PlayPause(bool value);
    }
}
