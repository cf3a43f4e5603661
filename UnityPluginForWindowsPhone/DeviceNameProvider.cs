/*
 * Exposes a static read-only property that always returns the same fixed string.
 */
namespace UnityPluginForWindowsPhone
{
    public class DeviceNameProvider
    {
        public static string GetDeviceName
        {
            get
            {
                return "Not Windows Phone";
            }
        }
    }
}
