using System.Drawing;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    public class InfoContainer : Panel
    {
        public Image ContainerBackgroundImage { get { return BackgroundImage; } set { BackgroundImage = value; } }
        public string TitleText { get { return Text; } set { Text = value; } }
    }

    public class ImageSplitter : Splitter
    {
        public Image SplitterImage { get { return BackgroundImage; } set { BackgroundImage = value; } }
    }
}
