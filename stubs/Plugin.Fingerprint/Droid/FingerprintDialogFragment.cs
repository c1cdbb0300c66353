// Stand-in for Plugin.Fingerprint's Android dialog (Plugin.Fingerprint.Dialog.FingerprintDialogFragment)
// and its resource id of the fallback button, which 002's own dialog subclass removes.
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Plugin.Fingerprint.Dialog
{
    public class FingerprintDialogFragment : Java.Lang.Object
    {
        /// <summary>
        /// The dialog's view, with its fallback button.
        /// </summary>
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = new ViewGroup(Application.Context);
            view.AddView(new Button(Application.Context) { Id = Resource.Id.fingerprint_btnFallback });
            return view;
        }
    }
}

namespace Plugin.Fingerprint
{
    public class Resource
    {
        public class Id
        {
            public const int fingerprint_btnFallback = 0x7f0b0001;
        }
    }
}
