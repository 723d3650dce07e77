using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    public class Browser
    {
        /// <summary>
        /// Opens a web or mail address with the system's handler (Mono uses xdg-open).
        /// </summary>
        public static void Launch(string url)
        {
            try
            {
                Process.Start(url);
            }
            catch (Exception)
            {
                MessageBox.Show("No program was found to open " + url + ".", "MPMM", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
