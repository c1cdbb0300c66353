#pragma warning disable 1591

namespace ZenteTro.Droid 
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
    public partial class Resource 
    {
        static Resource()
        {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }

        // The ids below were made by 002_PelveNix/Resources/make-resource-ids.sh:
        // aapt package -f -m -M AndroidManifest.xml -S Resources -I /usr/share/android-framework-res/framework-res.apk

        public partial class Drawable
        {
            public const int Accept_button = 0x7f020000;
            public const int Decline_button = 0x7f020001;
            public const int lanlalor_notification = 0x7f020002;
            public const int menu_plantable = 0x7f020003;
            public const int Missed_Alarmcall = 0x7f020004;
        }

        public partial class Id
        {
            public const int alarm_description_label = 0x7f070001;
            public const int answer_call_button = 0x7f070002;
            public const int hang_call_button = 0x7f070003;
            public const int station_name_label = 0x7f070000;
        }

        public partial class Layout
        {
            public const int CallScreenPage = 0x7f040000;
        }

        public partial class Mipmap
        {
            public const int ic_launcher = 0x7f030000;
        }

        public partial class Raw
        {
            public const int alarmalerteffect = 0x7f050000;
            public const int foghornbarge = 0x7f050001;
            public const int housefirealarm = 0x7f050002;
            public const int industrialalarm = 0x7f050003;
            public const int intruderalert = 0x7f050004;
            public const int pagerbeeps = 0x7f050005;
            public const int smokealarm = 0x7f050006;
            public const int storedoorchime = 0x7f050007;
            public const int strangealarm = 0x7f050008;
            public const int woopwoop = 0x7f050009;
        }

        public partial class Style
        {
            public const int MyTheme = 0x7f060000;
            public const int MyTheme_Splash = 0x7f060001;
        }
    }
}
