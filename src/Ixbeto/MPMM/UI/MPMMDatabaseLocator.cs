using System;
using System.Windows.Forms;
using Ixbeto.MPMM.Config;

namespace Ixbeto.MPMM.UI
{
    public class MPMMDatabaseLocator : Form { public string path = ""; public MPMMDatabaseLocator(bool isSingleUser) { } }
}
