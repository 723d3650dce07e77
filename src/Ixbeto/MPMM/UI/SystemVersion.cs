/*
 * Tells whether the running system is Windows 2000, 98 or Me by comparing Environment.OSVersion's
 * platform, major and minor version. All three must match exactly, so for example NT 5.1 does not
 * count as 2000.
 */
using System;

namespace Ixbeto.MPMM.UI
{
    public class SystemVersion
    {
        public static bool IsW2K()
        {
            return IsVersion(PlatformID.Win32NT, 5, 0);
        }

        public static bool IsW98()
        {
            return IsVersion(PlatformID.Win32Windows, 4, 10);
        }

        public static bool IsWME()
        {
            return IsVersion(PlatformID.Win32Windows, 4, 90);
        }

        private static bool IsVersion(PlatformID platform, int major, int minor)
        {
            OperatingSystem os = Environment.OSVersion;
            return os.Platform == platform && os.Version.Major == major && os.Version.Minor == minor;
        }
    }
}
