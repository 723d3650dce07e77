using System;
using System.Windows.Forms;
using Ixbeto.MPMM.Config;

namespace Ixbeto.MPMM.UI
{
    public class BackupController
    {
        public static void DoBackup() { }
        public static void DoRestore() { }
    }
}
