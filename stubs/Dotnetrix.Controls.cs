// Stand-in for the Dotnetrix tab page library (not served by any registry): a plain TabPage.
namespace Dotnetrix.Controls
{
    public class TabPageEX : System.Windows.Forms.TabPage
    {
    }
}
