// Stand-in for Xamarin.Essentials DeviceInfo and DevicePlatform: the device stand-in's platform and this machine's name and version.
using System;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static string Name => Environment.MachineName;

        /// <summary>
        /// Model and Manufacturer give fixed text in this stub, while Xamarin.Essentials reports
        /// the device's own values.
        /// </summary>
        public static string Model => "DeviceStandIn";

        public static string Manufacturer => "DeviceStandIn";

        public static string VersionString => Environment.OSVersion.Version.ToString();

        /// <summary>The platform the Forms stand-in runs as ("Android" or "iOS").</summary>
        public static DevicePlatform Platform => new DevicePlatform(Xamarin.Forms.Device.RuntimePlatform);
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string name;

        internal DevicePlatform(string name) => this.name = name;

        /// <summary>
        /// Only iOS and Android are defined here; the library also defines others, such as UWP and
        /// Unknown.
        /// </summary>
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public bool Equals(DevicePlatform other) => string.Equals(name, other.name, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => name == null ? 0 : name.GetHashCode();

        public override string ToString() => name ?? "";

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }
}
