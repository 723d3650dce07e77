/*
 * Shows a single borderless status window through static calls. ShowSplashScreen creates it once,
 * SetStatus changes its status line, and CloseForm closes it and clears the reference so that a
 * later call can show a new one. Each change is painted at once through repaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// A borderless start-up window shown on the starting thread while the main window is built.
    /// </summary>
    public class MPMMSplash : Form
    {
        /// <summary>
        /// While this is null, SetStatus and CloseForm do nothing, both before the window is shown
        /// and after it is closed.
        /// </summary>
        private static MPMMSplash _splash = null;
        private System.Windows.Forms.Label lblProduct;
        private System.Windows.Forms.Label lblStatus;

        public MPMMSplash()
        {
            InitializeComponent();
            this.lblProduct.Text = Application.ProductName;
        }

        private void InitializeComponent()
        {
            this.lblProduct = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // lblProduct
            //
            this.lblProduct.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.lblProduct.ForeColor = System.Drawing.Color.White;
            this.lblProduct.Location = new System.Drawing.Point(16, 16);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new System.Drawing.Size(368, 32);
            //
            // lblStatus
            //
            this.lblStatus.ForeColor = System.Drawing.Color.White;
            this.lblStatus.Location = new System.Drawing.Point(16, 64);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(368, 56);
            //
            // MPMMSplash
            //
            this.BackColor = System.Drawing.Color.FromArgb(64, 48, 32);
            this.ClientSize = new System.Drawing.Size(400, 136);
            this.Controls.Add(this.lblProduct);
            this.Controls.Add(this.lblStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MPMMSplash";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MPMM";
            this.ResumeLayout(false);
        }

        public static void ShowSplashScreen(Form owner)
        {
            // A second call while the window is shown is ignored.
            if (_splash != null)
                return;
            _splash = new MPMMSplash();
            _splash.Show();
            _splash.repaint();
        }

        public static void SetStatus(string status)
        {
            if (_splash == null)
                return;
            _splash.lblStatus.Text = status;
            _splash.repaint();
        }

        /// <summary>
        /// Paints now: the window's first paint (and, under Mono, every paint) comes as a window
        /// message, which only DoEvents handles before the main window's message loop starts.
        /// </summary>
        private void repaint()
        {
            this.Refresh();
            Application.DoEvents();
        }

        public static void CloseForm()
        {
            if (_splash == null)
                return;
            _splash.Close();
            _splash = null;
        }
    }
}
