// Stand-in for the Plugin.DeviceInfo package (not served on NuGet): facts about the phone the app runs on.
namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform { Unknown, iOS, Android }

    public enum Idiom { Unknown, Phone, Tablet }
}

namespace Plugin.DeviceInfo
{
    using Plugin.DeviceInfo.Abstractions;

    public class DeviceInfo
    {
        public string AppVersion { get; set; } = "1.0.0";
        public Platform Platform => Platform.Android;
        public string Version { get; set; } = "10";
        public System.Version VersionNumber => new System.Version(Version.Contains(".") ? Version : Version + ".0");
        public Idiom Idiom { get; set; } = Idiom.Phone;
        public string Model { get; set; } = "Android Phone";
    }

    public static class CrossDeviceInfo
    {
        public static DeviceInfo Current { get; } = new DeviceInfo();
    }
}
