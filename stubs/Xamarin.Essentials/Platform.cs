// Stand-in for Xamarin.Essentials Platform and its exceptions: the head's calls into Essentials.
using System;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>The Android head hands over its activity; the stand-in's members need none of it.</summary>
        public static void Init(object activity, object bundle)
        {
        }

        /// <summary>The stand-in asks for no permission at run time, so no request waits for this answer.</summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Array grantResults)
        {
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message)
        {
        }
    }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message)
        {
        }
    }
}
