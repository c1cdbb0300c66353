/*
 * Routing effect resolved by its name to a platform effect, plus a colour-change handler that
 * attaches it to a Switch or detaches it.
 */
using System.Linq;
using Xamarin.Forms;

namespace PelveNix.Mobile.Core.Ui.Effects
{
    public class SwitchColorEffect : RoutingEffect
    {
        public SwitchColorEffect() : base("Rc-Tec.SwitchColorEffect") { }

        /// <summary>
        /// Non-Switch objects are ignored; transparent means no custom colour, so the effect is
        /// removed if present, and any other colour adds it once, never a second copy.
        /// </summary>
        static void OnColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var switchControl = bindable as Switch;
            if (switchControl == null)
                return;

            var switchColor = (Color)newValue;
            var effect = switchControl.Effects.FirstOrDefault(e => e is SwitchColorEffect);

            if (switchColor != Color.Transparent && effect == null)
                switchControl.Effects.Add(new SwitchColorEffect());
            else if (switchColor == Color.Transparent && effect != null)
                switchControl.Effects.Remove(effect);
        }
    }
}
