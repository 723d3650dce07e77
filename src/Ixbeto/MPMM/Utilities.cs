/*
 * Checks for Word by whether a Word.Application key exists under HKEY_CLASSES_ROOT, and closes any
 * key it opens.
 */
using Microsoft.Win32;

namespace Ixbeto.MPMM
{
    public class Utilities
    {
        public static bool IsMSWordInstalled()
        {
            RegistryKey key = Registry.ClassesRoot.OpenSubKey("Word.Application");
            if (key == null)
                return false;
            key.Close();
            return true;
        }
    }
}
