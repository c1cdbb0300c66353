// Stand-in for Mono.Android's Android.Runtime: the binding attributes and the resource id manager.
using System;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Android fixes up the ids of library resources here; the ids of this build are final, so
        /// there is nothing to update.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}
