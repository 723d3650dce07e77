using System;
using System.Windows.Forms;
using Ixbeto.MPMM.Config;

namespace Ixbeto.MPMM.UI
{
    public enum MPMMAction { Print }
    public class BuyNow : Form { public BuyNow(MPMMAction action) { } }
}
