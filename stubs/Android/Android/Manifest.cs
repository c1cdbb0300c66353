// Stand-in for Mono.Android's Android.Manifest.Permission and Android.Resource (framework ids).
namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
        }
    }

    public static class Resource
    {
        public static class Color
        {
            public const int Transparent = 0x0106000d;
        }
    }
}
