using System;
using System.Windows.Forms;
using Ixbeto.MPMM.Config;

namespace Ixbeto.MPMM.UI
{
    public class ErrorDisplay
    {
        public static void ShowError(Exception ex) { ShowError(ex, ex.Message); }
        public static void ShowError(Exception ex, string message) { Console.Error.WriteLine(message + Environment.NewLine + ex); MessageBox.Show(message, "MPMM", MessageBoxButtons.OK, MessageBoxIcon.Error); }
    }
}
