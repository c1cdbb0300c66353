/*
 * Key-press sound options read by PharaoSmartViewModel.ExecuteKeyDownCommand: an on/off switch and
 * a file name.
 */
namespace PelveNix.Mobile.Core.Station.Smart
{
    public class PharaoSmartAudioSettings
    {
        public bool PlaySounds { get; set; }

        public string KeyDownFile { get; set; }
    }
}
