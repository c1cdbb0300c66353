/*
 * Holds a lazily created single instance that keeps the left and right control-panel buttons
 * assigned from outside. ReleaseButtons sends a key-up to whichever buttons are set.
 */
using ZenteTro.Controls;

namespace ZenteTro.Helpers
{
    public class LANLALORCustomButtonHelper
    {
        static LANLALORCustomButtonHelper _instance;

        /// <summary>
        /// Settable from outside but readable only inside the class.
        /// </summary>
        public ControlPanelButton LeftCustomButton { private get; set; }
        public ControlPanelButton RightCustomButton { private get; set; }

        public static LANLALORCustomButtonHelper Instance =>
            _instance ?? (_instance = new LANLALORCustomButtonHelper());

        LANLALORCustomButtonHelper()
        {
            _instance = this;
        }

        public void ReleaseButtons()
        {
            // A button that was never set is skipped.
            LeftCustomButton?.PerformKeyUp();
            RightCustomButton?.PerformKeyUp();
        }
    }
}
