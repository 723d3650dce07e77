/*
 * Two painted WinForms controls: a panel that draws its text as a title over a stretched
 * background image, and a splitter that draws an image centred on itself.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// A panel drawing its title over its stretched background image.
    /// </summary>
    public class InfoContainer : Panel
    {
        public InfoContainer()
        {
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.Font = new Font("Arial", 8.25F, FontStyle.Bold);
        }

        public Image ContainerBackgroundImage { get { return BackgroundImage; } set { BackgroundImage = value; } }
        /// <summary>
        /// Setting the title invalidates the panel, so OnPaint draws the new text.
        /// </summary>
        public string TitleText { get { return Text; } set { Text = value; Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The text is drawn after the base paint so it lands over the background, and y
            // centres one line: a height of 30 and a font height of 14 give 8.
            TextRenderer.DrawText(e.Graphics, Text, Font, new Point(4, (Height - Font.Height) / 2), ForeColor);
        }
    }

    /// <summary>
    /// A splitter drawing its image in its middle.
    /// </summary>
    public class ImageSplitter : Splitter
    {
        private Image _splitterImage;

        public Image SplitterImage { get { return _splitterImage; } set { _splitterImage = value; Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_splitterImage != null)
                e.Graphics.DrawImage(_splitterImage, (Width - _splitterImage.Width) / 2, (Height - _splitterImage.Height) / 2, _splitterImage.Width, _splitterImage.Height);
        }
    }
}
