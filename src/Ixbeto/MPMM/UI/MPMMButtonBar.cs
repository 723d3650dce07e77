using System;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    public class MPMMButtonBar : UserControl
    {
        public event EventHandler Create, Previous, Settings, Next, Home, Import, Export, Print, Back, Forward, Edit;
        public bool BackEnabled, CreateEnabled, EditEnabled, ExportEnabled, ForwardEnabled, HomeEnabled, ImportEnabled, NextEnabled, PreviousEnabled, PrintEnabled, SettingsEnabled;
    }
}
