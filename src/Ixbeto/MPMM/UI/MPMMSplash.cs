using System;
using System.Windows.Forms;
using Ixbeto.MPMM.Config;

namespace Ixbeto.MPMM.UI
{
    public class MPMMSplash : Form
    {
        public static void ShowSplashScreen(Form owner) { }
        public static void SetStatus(string status) { }
        public static void CloseForm() { }
    }
}
