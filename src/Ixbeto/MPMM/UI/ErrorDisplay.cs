using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    public class ErrorDisplay
    {
        public static void ShowError(Exception ex)
        {
            ShowError(ex, ex.Message);
        }

        /// <summary>
        /// Shows the message, with the exception's own message below it when that differs, and
        /// writes the full exception to the trace and the error output.
        /// </summary>
        public static void ShowError(Exception ex, string message)
        {
            Trace.WriteLine(ex.ToString());
            Console.Error.WriteLine(message + Environment.NewLine + ex.ToString());
            string text = message;
            if (ex.Message != message)
                text = message + Environment.NewLine + Environment.NewLine + ex.Message;
            MessageBox.Show(text, "MPMM Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
