/*
 * Plays one bundled raw sound at a time through a single MediaPlayer. Each new file stops and
 * disposes the previous player, and Prepared and Completion events keep the running flag in step
 * with playback.
 */
using System;
using Android.App;
using Android.Content.Res;
using Android.Media;
using Plugin.CurrentActivity;
using PelveNix.Mobile.Services.Media;
using Xamarin.Forms;

namespace PelveNix.Mobile.Plt.Android.Service.Media
{
    public class AudioService : IAudioService
    {
        private MediaPlayer _mediaPlayer;
        private bool _isRunning;
        private string _lastUsedFile;

        public void PlayAudioFile(string fileName)
        {
            if (_mediaPlayer != null)
                Stop();

            _mediaPlayer = new MediaPlayer();
            _mediaPlayer.Prepared += Start;
            // Stores the name as given, before hyphens are swapped, for LastUsedSoundFile.
            _lastUsedFile = fileName;

            // Android raw resource names cannot contain hyphens, so "beep-1" is looked up as
            // "beep_1".
            fileName = fileName.Replace('-', '_');
            var id = Forms.Context.Resources.GetIdentifier(fileName, "raw", Forms.Context.PackageName);

            var fd = global::Android.App.Application.Context.Resources.OpenRawResourceFd(id);
            _mediaPlayer.SetDataSource(fd.FileDescriptor, fd.StartOffset, fd.Length);
            // The descriptor can be closed once SetDataSource has taken it.
            fd.Close();
            // Synchronous prepare; playback itself begins in the Start handler attached to
            // Prepared.
            _mediaPlayer.Prepare();
            _mediaPlayer.Completion += MediaPlayerOnCompletion; ;
        }

        private void MediaPlayerOnCompletion(object sender, EventArgs eventArgs)
        {
            // The running flag drops when the file finishes on its own.
            _isRunning = false;
        }

        private void Start(object sender, EventArgs eventArgs)
        {
            _mediaPlayer.Start();
            _isRunning = true;
        }

        public void Stop()
        {
            // The player is disposed and nulled, so the next PlayAudioFile builds a fresh one.
            if (_mediaPlayer != null)
            {
                _mediaPlayer.Stop();
                _mediaPlayer.Dispose();
                _mediaPlayer = null;
            }

            _isRunning = false;
        }

        public bool IsRunning()
        {
            return _isRunning;
        }

        public string LastUsedSoundFile()
        {
            return _lastUsedFile;
        }

    }
}
