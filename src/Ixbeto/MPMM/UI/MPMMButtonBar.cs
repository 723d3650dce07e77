/*
 * Lays out eleven buttons in one row and turns each click into its own public event, which the bar
 * raises with itself as sender. The Enabled properties let the owner switch single buttons on and
 * off. The bar takes no action of its own on a click, and a click with no handler does nothing.
 */
using System;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// The row of navigation and page buttons below the menu bar; each button raises its event.
    /// </summary>
    public class MPMMButtonBar : UserControl
    {
        /// <summary>
        /// Each event is raised only by its own button's click handler below.
        /// </summary>
        public event EventHandler Create, Previous, Settings, Next, Home, Import, Export, Print, Back, Forward, Edit;

        private Button btnBack;
        private Button btnForward;
        private Button btnHome;
        private Button btnPrevious;
        private Button btnNext;
        private Button btnCreate;
        private Button btnEdit;
        private Button btnImport;
        private Button btnExport;
        private Button btnPrint;
        private Button btnSettings;

        public MPMMButtonBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each property reads or writes its button's Enabled flag directly, and no state is kept
        /// apart from the buttons.
        /// </summary>
        public bool BackEnabled { get { return btnBack.Enabled; } set { btnBack.Enabled = value; } }
        public bool ForwardEnabled { get { return btnForward.Enabled; } set { btnForward.Enabled = value; } }
        public bool HomeEnabled { get { return btnHome.Enabled; } set { btnHome.Enabled = value; } }
        public bool PreviousEnabled { get { return btnPrevious.Enabled; } set { btnPrevious.Enabled = value; } }
        public bool NextEnabled { get { return btnNext.Enabled; } set { btnNext.Enabled = value; } }
        public bool CreateEnabled { get { return btnCreate.Enabled; } set { btnCreate.Enabled = value; } }
        public bool EditEnabled { get { return btnEdit.Enabled; } set { btnEdit.Enabled = value; } }
        public bool ImportEnabled { get { return btnImport.Enabled; } set { btnImport.Enabled = value; } }
        public bool ExportEnabled { get { return btnExport.Enabled; } set { btnExport.Enabled = value; } }
        public bool PrintEnabled { get { return btnPrint.Enabled; } set { btnPrint.Enabled = value; } }
        public bool SettingsEnabled { get { return btnSettings.Enabled; } set { btnSettings.Enabled = value; } }

        /// <summary>
        /// Index order sets both position and tab order: Back through Next take indices 0 to 4, and
        /// Create through Settings take 5 to 10.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnBack = new Button();
            this.btnForward = new Button();
            this.btnHome = new Button();
            this.btnPrevious = new Button();
            this.btnNext = new Button();
            this.btnCreate = new Button();
            this.btnEdit = new Button();
            this.btnImport = new Button();
            this.btnExport = new Button();
            this.btnPrint = new Button();
            this.btnSettings = new Button();
            this.SuspendLayout();
            this.setUpButton(this.btnBack, "Back", 0);
            this.setUpButton(this.btnForward, "Forward", 1);
            this.setUpButton(this.btnHome, "Home", 2);
            this.setUpButton(this.btnPrevious, "Previous", 3);
            this.setUpButton(this.btnNext, "Next", 4);
            this.setUpButton(this.btnCreate, "Create", 5);
            this.setUpButton(this.btnEdit, "Edit", 6);
            this.setUpButton(this.btnImport, "Import", 7);
            this.setUpButton(this.btnExport, "Export", 8);
            this.setUpButton(this.btnPrint, "Print", 9);
            this.setUpButton(this.btnSettings, "Settings", 10);
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            this.btnForward.Click += new System.EventHandler(this.btnForward_Click);
            this.btnHome.Click += new System.EventHandler(this.btnHome_Click);
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            this.Name = "MPMMButtonBar";
            this.Size = new System.Drawing.Size(800, 34);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Places the button in the row; the page buttons (from Create on) start after a gap.
        /// </summary>
        private void setUpButton(Button button, string text, int index)
        {
            // Buttons step 70 pixels from x = 4, and from index 5 a 12-pixel gap is added: Next
            // sits at 4 + 280 = 284 and Create at 4 + 350 + 12 = 366.
            int gap = index >= 5 ? 12 : 0;
            button.FlatStyle = FlatStyle.System;
            button.Location = new System.Drawing.Point(4 + index * 70 + gap, 4);
            // The control name is built from the label text, so Print gives btnPrint.
            button.Name = "btn" + text;
            button.Size = new System.Drawing.Size(68, 24);
            button.TabIndex = index;
            button.Text = text;
            // The bar's 800 by 34 size fits all eleven buttons, with the last ending at 4 + 700 +
            // 12 + 68 = 784.
            this.Controls.Add(button);
        }

        private void raise(EventHandler handler, EventArgs e)
        {
            // A null handler means nobody subscribed, so the click is dropped.
            if (handler != null)
                handler(this, e);
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            // Every click handler passes the button's EventArgs on but replaces the sender with
            // the bar.
            raise(Back, e);
        }

        private void btnForward_Click(object sender, EventArgs e)
        {
            raise(Forward, e);
        }

        private void btnHome_Click(object sender, EventArgs e)
        {
            raise(Home, e);
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            raise(Previous, e);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            raise(Next, e);
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            raise(Create, e);
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            raise(Edit, e);
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            raise(Import, e);
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            raise(Export, e);
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            raise(Print, e);
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            raise(Settings, e);
        }
    }
}
