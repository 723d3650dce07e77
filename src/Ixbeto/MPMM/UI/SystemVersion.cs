using System;
using System.Windows.Forms;
using Ixbeto.MPMM.Config;

namespace Ixbeto.MPMM.UI
{
    public class SystemVersion
    {
        public static bool IsW2K() { return false; }
        public static bool IsW98() { return false; }
        public static bool IsWME() { return false; }
    }
}
