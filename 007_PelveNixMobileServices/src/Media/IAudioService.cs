/*
 * Declares playing an audio file by name, stopping it, a running check and a last-file query.
 */
namespace PelveNix.Mobile.Services.Media
{
    public interface IAudioService
    {
        void PlayAudioFile(string fileName);
        void Stop();
        bool IsRunning();
        string LastUsedSoundFile();
    }
}
