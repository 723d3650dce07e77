/*
 * A dialog that shows either an About view or an Options view of the same form, chosen by the flag
 * passed to the constructor. The Load handler hides the group boxes the chosen view does not use,
 * resizes the form to fit the rest, and fills the labels from the license, the registry and
 * Settings. Most buttons write to Settings as soon as they are clicked. The history count, the
 * one-branch tree option and the template editor option are saved only when OK is pressed. License
 * must be assigned before the form loads, and Browser before Page Setup is clicked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security;
using System.Security.Policy;
using System.Security.Permissions;
using System.Diagnostics;
using System.IO;
using System.Text;
using Microsoft.Win32;
using _license = Xheo.Licensing.ExtendedLicense;
using Ixbeto.MPMM;
using Ixbeto.MPMM.Config;
using Ixbeto.MPMM.UI;

namespace MPMM
{
	/// <summary>
	/// Settings and About dialog; one instance is used in one of two modes and does not switch
	/// modes after loading.
	/// </summary>
	public class ShowSettings : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.GroupBox gbAppInfo;
		private System.Windows.Forms.Label lblProductNameLabel;
		private System.Windows.Forms.Label lblProductVersionLabel;
		private System.Windows.Forms.Label lblSerialNumberLabel;
		private System.Windows.Forms.Label lblPlatformInfoLabel;
		private System.Windows.Forms.Label lblPlatformInfo;
		private System.Windows.Forms.Label lblProductName;
		private System.Windows.Forms.Label lblProductVersion;
		private System.Windows.Forms.Label lblSerialNumber;
		private System.Windows.Forms.Button btnPageSetup;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.LinkLabel lnkCopy;
		private System.Windows.Forms.GroupBox gbSupport;
		private System.Windows.Forms.LinkLabel lnkSupportUrl;
		private System.Windows.Forms.LinkLabel lnkEmail;
		private System.Windows.Forms.GroupBox gbDataManagement;
		private System.Windows.Forms.Button btnBackup;
		private System.Windows.Forms.Button btnRestore;
		private System.Windows.Forms.GroupBox gbSettings;
		private System.Windows.Forms.Button btnResetDialogs;
		/// <summary>
		/// Content view used only by Page Setup; it is set through the write-only Browser property
		/// and stays null otherwise.
		/// </summary>
		private ContentManagerEx _cvMain = null;
		/// <summary>
		/// Read without a null check in ShowSettings_Load, getProdName and btnRegister_Click, so it
		/// must be assigned through License before the form is shown; it is replaced after a
		/// successful registration.
		/// </summary>
		private _license _license = null;
		private string _regMessage = "";
		private System.Windows.Forms.ToolTip _toolTip;
		/// <summary>
		/// True selects the About layout and false the Options layout; the constructor always
		/// overwrites the default.
		/// </summary>
		private bool _displayAbout = true;
		/// <summary>
		/// May be null; the constructor then disables btnHomePage, so btnHomePage_Click never reads
		/// a null document.
		/// </summary>
		private Ixbeto.MPMM.Document _currentDocument = null;
		private System.Windows.Forms.Label lblRegInfoLabel;
		private System.Windows.Forms.Label lblRegInfo;
		private System.Windows.Forms.Button btnPageInfo;
		private System.Windows.Forms.Button btnShowBanner;
		private System.Windows.Forms.Label labHistory;
		private System.Windows.Forms.TrackBar spinHistory;
		private System.Windows.Forms.Label labValue;
		private System.Windows.Forms.GroupBox gbMainUI;
		private System.Windows.Forms.Button btnRegister;
		private System.Windows.Forms.GroupBox gbHomePage;
		private System.Windows.Forms.Label labHomePage;
		private System.Windows.Forms.Button btnHomePage;
		private System.Windows.Forms.Label labMethodology;
		private System.Windows.Forms.Label labPage;
		private System.Windows.Forms.Label label5;
		private bool _ALT_CTRL_Keys_Pressed = false;
		private System.Windows.Forms.Panel panDivider1;
		private System.Windows.Forms.Button btnTabOptions;
		private System.Windows.Forms.Button btnMethManager;
		private System.Windows.Forms.Panel panDivider2;
		private System.Windows.Forms.CheckBox chktreeViewBranchOption;
		private System.Windows.Forms.Button btnDebugInfo;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnBranding;
		private System.Windows.Forms.OpenFileDialog fdImage;
		private System.Windows.Forms.Button btnRestoreBanner;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.CheckBox chkUseOfficeEditors;

		/// <summary>
		/// InitializeComponent must run first because it creates btnHomePage, which is enabled only
		/// when a current document was supplied.
		/// </summary>
		public ShowSettings( bool isAboutBeingDisplayed, Ixbeto.MPMM.Document currentDocument )
		{
			InitializeComponent();

			_currentDocument = currentDocument;
			_displayAbout = isAboutBeingDisplayed;
			this.btnHomePage.Enabled = ( _currentDocument != null );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ShowSettings));
			this.btnClose = new System.Windows.Forms.Button();
			this.gbAppInfo = new System.Windows.Forms.GroupBox();
			this.btnRegister = new System.Windows.Forms.Button();
			this.lblProductNameLabel = new System.Windows.Forms.Label();
			this.lblProductVersionLabel = new System.Windows.Forms.Label();
			this.lblSerialNumberLabel = new System.Windows.Forms.Label();
			this.lblPlatformInfoLabel = new System.Windows.Forms.Label();
			this.lblPlatformInfo = new System.Windows.Forms.Label();
			this.lblProductName = new System.Windows.Forms.Label();
			this.lblProductVersion = new System.Windows.Forms.Label();
			this.lblSerialNumber = new System.Windows.Forms.Label();
			this.lnkCopy = new System.Windows.Forms.LinkLabel();
			this.lblRegInfoLabel = new System.Windows.Forms.Label();
			this.lblRegInfo = new System.Windows.Forms.Label();
			this.btnPageSetup = new System.Windows.Forms.Button();
			this.gbSupport = new System.Windows.Forms.GroupBox();
			this.lnkSupportUrl = new System.Windows.Forms.LinkLabel();
			this.lnkEmail = new System.Windows.Forms.LinkLabel();
			this.gbDataManagement = new System.Windows.Forms.GroupBox();
			this.btnBackup = new System.Windows.Forms.Button();
			this.btnRestore = new System.Windows.Forms.Button();
			this.gbSettings = new System.Windows.Forms.GroupBox();
			this.btnResetDialogs = new System.Windows.Forms.Button();
			this._toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.gbMainUI = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnRestoreBanner = new System.Windows.Forms.Button();
			this.btnBranding = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.chktreeViewBranchOption = new System.Windows.Forms.CheckBox();
			this.btnMethManager = new System.Windows.Forms.Button();
			this.btnTabOptions = new System.Windows.Forms.Button();
			this.panDivider2 = new System.Windows.Forms.Panel();
			this.panDivider1 = new System.Windows.Forms.Panel();
			this.labValue = new System.Windows.Forms.Label();
			this.spinHistory = new System.Windows.Forms.TrackBar();
			this.labHistory = new System.Windows.Forms.Label();
			this.btnShowBanner = new System.Windows.Forms.Button();
			this.btnPageInfo = new System.Windows.Forms.Button();
			this.gbHomePage = new System.Windows.Forms.GroupBox();
			this.labPage = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.labMethodology = new System.Windows.Forms.Label();
			this.btnHomePage = new System.Windows.Forms.Button();
			this.labHomePage = new System.Windows.Forms.Label();
			this.btnDebugInfo = new System.Windows.Forms.Button();
			this.fdImage = new System.Windows.Forms.OpenFileDialog();
			this.panel2 = new System.Windows.Forms.Panel();
			this.chkUseOfficeEditors = new System.Windows.Forms.CheckBox();
			this.gbAppInfo.SuspendLayout();
			this.gbSupport.SuspendLayout();
			this.gbDataManagement.SuspendLayout();
			this.gbSettings.SuspendLayout();
			this.gbMainUI.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinHistory)).BeginInit();
			this.gbHomePage.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(293, 880);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "&OK";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// gbAppInfo
			// 
			this.gbAppInfo.Controls.Add(this.btnRegister);
			this.gbAppInfo.Controls.Add(this.lblProductNameLabel);
			this.gbAppInfo.Controls.Add(this.lblProductVersionLabel);
			this.gbAppInfo.Controls.Add(this.lblSerialNumberLabel);
			this.gbAppInfo.Controls.Add(this.lblPlatformInfoLabel);
			this.gbAppInfo.Controls.Add(this.lblPlatformInfo);
			this.gbAppInfo.Controls.Add(this.lblProductName);
			this.gbAppInfo.Controls.Add(this.lblProductVersion);
			this.gbAppInfo.Controls.Add(this.lblSerialNumber);
			this.gbAppInfo.Controls.Add(this.lnkCopy);
			this.gbAppInfo.Controls.Add(this.lblRegInfoLabel);
			this.gbAppInfo.Controls.Add(this.lblRegInfo);
			this.gbAppInfo.Location = new System.Drawing.Point(8, 16);
			this.gbAppInfo.Name = "gbAppInfo";
			this.gbAppInfo.Size = new System.Drawing.Size(360, 232);
			this.gbAppInfo.TabIndex = 2;
			this.gbAppInfo.TabStop = false;
			this.gbAppInfo.Text = "MPMM Info";
			// 
			// btnRegister
			// 
			this.btnRegister.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnRegister.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, (System.Drawing.FontStyle.Bold), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnRegister.Location = new System.Drawing.Point(224, 202);
			this.btnRegister.Name = "btnRegister";
			this.btnRegister.Size = new System.Drawing.Size(128, 23);
			this.btnRegister.TabIndex = 2;
			this.btnRegister.Text = "Register MPMM Now";
			this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
			// 
			// lblProductNameLabel
			// 
			this.lblProductNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, (System.Drawing.FontStyle.Bold), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblProductNameLabel.Location = new System.Drawing.Point(8, 16);
			this.lblProductNameLabel.Name = "lblProductNameLabel";
			this.lblProductNameLabel.Size = new System.Drawing.Size(100, 16);
			this.lblProductNameLabel.TabIndex = 0;
			this.lblProductNameLabel.Text = "Product Name:";
			// 
			// lblProductVersionLabel
			// 
			this.lblProductVersionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, (System.Drawing.FontStyle.Bold), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblProductVersionLabel.Location = new System.Drawing.Point(8, 40);
			this.lblProductVersionLabel.Name = "lblProductVersionLabel";
			this.lblProductVersionLabel.Size = new System.Drawing.Size(100, 16);
			this.lblProductVersionLabel.TabIndex = 0;
			this.lblProductVersionLabel.Text = "Product Version:";
			// 
			// lblSerialNumberLabel
			// 
			this.lblSerialNumberLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, (System.Drawing.FontStyle.Bold), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSerialNumberLabel.Location = new System.Drawing.Point(8, 64);
			this.lblSerialNumberLabel.Name = "lblSerialNumberLabel";
			this.lblSerialNumberLabel.Size = new System.Drawing.Size(100, 16);
			this.lblSerialNumberLabel.TabIndex = 0;
			this.lblSerialNumberLabel.Text = "Serial Number:";
			// 
			// lblPlatformInfoLabel
			// 
			this.lblPlatformInfoLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, (System.Drawing.FontStyle.Bold), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPlatformInfoLabel.Location = new System.Drawing.Point(8, 88);
			this.lblPlatformInfoLabel.Name = "lblPlatformInfoLabel";
			this.lblPlatformInfoLabel.Size = new System.Drawing.Size(100, 16);
			this.lblPlatformInfoLabel.TabIndex = 0;
			this.lblPlatformInfoLabel.Text = "Platform Info:";
			// 
			// lblPlatformInfo
			// 
			this.lblPlatformInfo.Location = new System.Drawing.Point(112, 88);
			this.lblPlatformInfo.Name = "lblPlatformInfo";
			this.lblPlatformInfo.Size = new System.Drawing.Size(240, 64);
			this.lblPlatformInfo.TabIndex = 0;
			this.lblPlatformInfo.Text = "[Platform Info]";
			// 
			// lblProductName
			// 
			this.lblProductName.Location = new System.Drawing.Point(112, 16);
			this.lblProductName.Name = "lblProductName";
			this.lblProductName.Size = new System.Drawing.Size(240, 16);
			this.lblProductName.TabIndex = 0;
			this.lblProductName.Text = "[Product Name]";
			// 
			// lblProductVersion
			// 
			this.lblProductVersion.Location = new System.Drawing.Point(112, 40);
			this.lblProductVersion.Name = "lblProductVersion";
			this.lblProductVersion.Size = new System.Drawing.Size(240, 16);
			this.lblProductVersion.TabIndex = 0;
			this.lblProductVersion.Text = "[Product Version]";
			// 
			// lblSerialNumber
			// 
			this.lblSerialNumber.Location = new System.Drawing.Point(112, 64);
			this.lblSerialNumber.Name = "lblSerialNumber";
			this.lblSerialNumber.Size = new System.Drawing.Size(176, 16);
			this.lblSerialNumber.TabIndex = 0;
			this.lblSerialNumber.Text = "[Serial Number]";
			// 
			// lnkCopy
			// 
			this.lnkCopy.Location = new System.Drawing.Point(8, 208);
			this.lnkCopy.Name = "lnkCopy";
			this.lnkCopy.Size = new System.Drawing.Size(96, 16);
			this.lnkCopy.TabIndex = 1;
			this.lnkCopy.TabStop = true;
			this.lnkCopy.Text = "Copy to Clipboard";
			this.lnkCopy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCopy_LinkClicked);
			// 
			// lblRegInfoLabel
			// 
			this.lblRegInfoLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, (System.Drawing.FontStyle.Bold), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblRegInfoLabel.Location = new System.Drawing.Point(8, 152);
			this.lblRegInfoLabel.Name = "lblRegInfoLabel";
			this.lblRegInfoLabel.Size = new System.Drawing.Size(100, 16);
			this.lblRegInfoLabel.TabIndex = 0;
			this.lblRegInfoLabel.Text = "Registered To:";
			// 
			// lblRegInfo
			// 
			this.lblRegInfo.Location = new System.Drawing.Point(112, 152);
			this.lblRegInfo.Name = "lblRegInfo";
			this.lblRegInfo.Size = new System.Drawing.Size(240, 48);
			this.lblRegInfo.TabIndex = 0;
			this.lblRegInfo.Text = "[Registered To]";
			// 
			// btnPageSetup
			// 
			this.btnPageSetup.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.btnPageSetup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPageSetup.Location = new System.Drawing.Point(9, 880);
			this.btnPageSetup.Name = "btnPageSetup";
			this.btnPageSetup.Size = new System.Drawing.Size(88, 23);
			this.btnPageSetup.TabIndex = 3;
			this.btnPageSetup.Text = "Page Setup...";
			this.btnPageSetup.Click += new System.EventHandler(this.btnPageSetup_Click);
			// 
			// gbSupport
			// 
			this.gbSupport.Controls.Add(this.lnkSupportUrl);
			this.gbSupport.Controls.Add(this.lnkEmail);
			this.gbSupport.Location = new System.Drawing.Point(8, 248);
			this.gbSupport.Name = "gbSupport";
			this.gbSupport.Size = new System.Drawing.Size(360, 48);
			this.gbSupport.TabIndex = 4;
			this.gbSupport.TabStop = false;
			this.gbSupport.Text = "Support";
			// 
			// lnkSupportUrl
			// 
			this.lnkSupportUrl.Location = new System.Drawing.Point(8, 16);
			this.lnkSupportUrl.Name = "lnkSupportUrl";
			this.lnkSupportUrl.Size = new System.Drawing.Size(168, 23);
			this.lnkSupportUrl.TabIndex = 0;
			this.lnkSupportUrl.TabStop = true;
			this.lnkSupportUrl.Text = "http://www.support-site.example";
			this.lnkSupportUrl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lnkSupportUrl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSupportUrl_LinkClicked);
			// 
			// lnkEmail
			// 
			this.lnkEmail.Location = new System.Drawing.Point(184, 16);
			this.lnkEmail.Name = "lnkEmail";
			this.lnkEmail.Size = new System.Drawing.Size(168, 23);
			this.lnkEmail.TabIndex = 0;
			this.lnkEmail.TabStop = true;
			this.lnkEmail.Text = "support@support-site.example";
			this.lnkEmail.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lnkEmail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkEmail_LinkClicked);
			// 
			// gbDataManagement
			// 
			this.gbDataManagement.Controls.Add(this.btnBackup);
			this.gbDataManagement.Controls.Add(this.btnRestore);
			this.gbDataManagement.Location = new System.Drawing.Point(8, 304);
			this.gbDataManagement.Name = "gbDataManagement";
			this.gbDataManagement.Size = new System.Drawing.Size(360, 48);
			this.gbDataManagement.TabIndex = 5;
			this.gbDataManagement.TabStop = false;
			this.gbDataManagement.Text = "Data Management";
			// 
			// btnBackup
			// 
			this.btnBackup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnBackup.Location = new System.Drawing.Point(16, 16);
			this.btnBackup.Name = "btnBackup";
			this.btnBackup.Size = new System.Drawing.Size(120, 23);
			this.btnBackup.TabIndex = 0;
			this.btnBackup.Text = "Backup Content...";
			this.btnBackup.Click += new System.EventHandler(this.btnBackup_Click);
			// 
			// btnRestore
			// 
			this.btnRestore.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnRestore.Location = new System.Drawing.Point(216, 16);
			this.btnRestore.Name = "btnRestore";
			this.btnRestore.Size = new System.Drawing.Size(120, 23);
			this.btnRestore.TabIndex = 0;
			this.btnRestore.Text = "Restore Content...";
			this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
			// 
			// gbSettings
			// 
			this.gbSettings.Controls.Add(this.btnResetDialogs);
			this.gbSettings.Location = new System.Drawing.Point(8, 360);
			this.gbSettings.Name = "gbSettings";
			this.gbSettings.Size = new System.Drawing.Size(360, 48);
			this.gbSettings.TabIndex = 5;
			this.gbSettings.TabStop = false;
			this.gbSettings.Text = "Dialog Boxes";
			// 
			// btnResetDialogs
			// 
			this.btnResetDialogs.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnResetDialogs.Location = new System.Drawing.Point(8, 16);
			this.btnResetDialogs.Name = "btnResetDialogs";
			this.btnResetDialogs.Size = new System.Drawing.Size(176, 23);
			this.btnResetDialogs.TabIndex = 0;
			this.btnResetDialogs.Text = "Reset Optional Dialog Boxes";
			this.btnResetDialogs.Click += new System.EventHandler(this.btnResetDialogs_Click);
			// 
			// gbMainUI
			// 
			this.gbMainUI.Controls.Add(this.chkUseOfficeEditors);
			this.gbMainUI.Controls.Add(this.panel2);
			this.gbMainUI.Controls.Add(this.label1);
			this.gbMainUI.Controls.Add(this.btnRestoreBanner);
			this.gbMainUI.Controls.Add(this.btnBranding);
			this.gbMainUI.Controls.Add(this.panel1);
			this.gbMainUI.Controls.Add(this.chktreeViewBranchOption);
			this.gbMainUI.Controls.Add(this.btnMethManager);
			this.gbMainUI.Controls.Add(this.btnTabOptions);
			this.gbMainUI.Controls.Add(this.panDivider2);
			this.gbMainUI.Controls.Add(this.panDivider1);
			this.gbMainUI.Controls.Add(this.labValue);
			this.gbMainUI.Controls.Add(this.spinHistory);
			this.gbMainUI.Controls.Add(this.labHistory);
			this.gbMainUI.Controls.Add(this.btnShowBanner);
			this.gbMainUI.Controls.Add(this.btnPageInfo);
			this.gbMainUI.Location = new System.Drawing.Point(8, 416);
			this.gbMainUI.Name = "gbMainUI";
			this.gbMainUI.Size = new System.Drawing.Size(360, 328);
			this.gbMainUI.TabIndex = 6;
			this.gbMainUI.TabStop = false;
			this.gbMainUI.Text = "Main Screen";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 256);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(344, 16);
			this.label1.TabIndex = 17;
			this.label1.Text = "Please Note: The optimum MPMM banner size is 48 by 2000 pixels";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnRestoreBanner
			// 
			this.btnRestoreBanner.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnRestoreBanner.Location = new System.Drawing.Point(200, 216);
			this.btnRestoreBanner.Name = "btnRestoreBanner";
			this.btnRestoreBanner.Size = new System.Drawing.Size(152, 23);
			this.btnRestoreBanner.TabIndex = 16;
			this.btnRestoreBanner.Text = "Restore the Original Banner";
			this.btnRestoreBanner.Click += new System.EventHandler(this.btnRestoreBanner_Click);
			// 
			// btnBranding
			// 
			this.btnBranding.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnBranding.Location = new System.Drawing.Point(8, 216);
			this.btnBranding.Name = "btnBranding";
			this.btnBranding.Size = new System.Drawing.Size(152, 23);
			this.btnBranding.TabIndex = 15;
			this.btnBranding.Text = "Change the MPMM Banner";
			this.btnBranding.Click += new System.EventHandler(this.btnBranding_Click);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panel1.Location = new System.Drawing.Point(12, 200);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(336, 1);
			this.panel1.TabIndex = 14;
			// 
			// chktreeViewBranchOption
			// 
			this.chktreeViewBranchOption.Location = new System.Drawing.Point(8, 168);
			this.chktreeViewBranchOption.Name = "chktreeViewBranchOption";
			this.chktreeViewBranchOption.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.chktreeViewBranchOption.Size = new System.Drawing.Size(256, 24);
			this.chktreeViewBranchOption.TabIndex = 13;
			this.chktreeViewBranchOption.Text = "Only display one content tree branch at a time";
			this.chktreeViewBranchOption.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnMethManager
			// 
			this.btnMethManager.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnMethManager.Location = new System.Drawing.Point(200, 136);
			this.btnMethManager.Name = "btnMethManager";
			this.btnMethManager.Size = new System.Drawing.Size(152, 23);
			this.btnMethManager.TabIndex = 12;
			this.btnMethManager.Text = "Hide/Show Methodologies";
			this.btnMethManager.Click += new System.EventHandler(this.btnMethManager_Click);
			// 
			// btnTabOptions
			// 
			this.btnTabOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnTabOptions.Location = new System.Drawing.Point(8, 136);
			this.btnTabOptions.Name = "btnTabOptions";
			this.btnTabOptions.Size = new System.Drawing.Size(152, 23);
			this.btnTabOptions.TabIndex = 11;
			this.btnTabOptions.Text = "MPMM Tab Options";
			this.btnTabOptions.Click += new System.EventHandler(this.btnTabOptions_Click);
			// 
			// panDivider2
			// 
			this.panDivider2.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panDivider2.Location = new System.Drawing.Point(12, 124);
			this.panDivider2.Name = "panDivider2";
			this.panDivider2.Size = new System.Drawing.Size(336, 1);
			this.panDivider2.TabIndex = 10;
			// 
			// panDivider1
			// 
			this.panDivider1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panDivider1.Location = new System.Drawing.Point(13, 47);
			this.panDivider1.Name = "panDivider1";
			this.panDivider1.Size = new System.Drawing.Size(336, 1);
			this.panDivider1.TabIndex = 9;
			// 
			// labValue
			// 
			this.labValue.Location = new System.Drawing.Point(216, 104);
			this.labValue.Name = "labValue";
			this.labValue.Size = new System.Drawing.Size(120, 16);
			this.labValue.TabIndex = 8;
			this.labValue.Text = "Keep last 25 pages";
			this.labValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// spinHistory
			// 
			this.spinHistory.Location = new System.Drawing.Point(208, 56);
			this.spinHistory.Maximum = 25;
			this.spinHistory.Minimum = 1;
			this.spinHistory.Name = "spinHistory";
			this.spinHistory.Size = new System.Drawing.Size(144, 45);
			this.spinHistory.TabIndex = 5;
			this.spinHistory.Value = 1;
			this.spinHistory.Scroll += new System.EventHandler(this.spinHistory_Scroll);
			// 
			// labHistory
			// 
			this.labHistory.Location = new System.Drawing.Point(8, 64);
			this.labHistory.Name = "labHistory";
			this.labHistory.Size = new System.Drawing.Size(184, 23);
			this.labHistory.TabIndex = 4;
			this.labHistory.Text = "Recently visited page list (25 max):";
			// 
			// btnShowBanner
			// 
			this.btnShowBanner.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnShowBanner.Location = new System.Drawing.Point(200, 16);
			this.btnShowBanner.Name = "btnShowBanner";
			this.btnShowBanner.Size = new System.Drawing.Size(152, 23);
			this.btnShowBanner.TabIndex = 1;
			this.btnShowBanner.Text = "Show Main Screen Banner";
			this.btnShowBanner.Click += new System.EventHandler(this.btnShowBanner_Click);
			// 
			// btnPageInfo
			// 
			this.btnPageInfo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPageInfo.Location = new System.Drawing.Point(8, 16);
			this.btnPageInfo.Name = "btnPageInfo";
			this.btnPageInfo.Size = new System.Drawing.Size(152, 23);
			this.btnPageInfo.TabIndex = 0;
			this.btnPageInfo.Text = "Show Page Info Panels";
			this.btnPageInfo.Click += new System.EventHandler(this.btnPageInfo_Click);
			// 
			// gbHomePage
			// 
			this.gbHomePage.Controls.Add(this.labPage);
			this.gbHomePage.Controls.Add(this.label5);
			this.gbHomePage.Controls.Add(this.labMethodology);
			this.gbHomePage.Controls.Add(this.btnHomePage);
			this.gbHomePage.Controls.Add(this.labHomePage);
			this.gbHomePage.Location = new System.Drawing.Point(8, 752);
			this.gbHomePage.Name = "gbHomePage";
			this.gbHomePage.Size = new System.Drawing.Size(360, 112);
			this.gbHomePage.TabIndex = 7;
			this.gbHomePage.TabStop = false;
			this.gbHomePage.Text = "MPMM Home Page";
			// 
			// labPage
			// 
			this.labPage.Location = new System.Drawing.Point(96, 48);
			this.labPage.Name = "labPage";
			this.labPage.Size = new System.Drawing.Size(256, 16);
			this.labPage.TabIndex = 6;
			this.labPage.Text = "MPMM Home Page:";

			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 48);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(64, 16);
			this.label5.TabIndex = 5;
			this.label5.Text = "Page:";
			// 
			// labMethodology
			// 
			this.labMethodology.Location = new System.Drawing.Point(96, 24);
			this.labMethodology.Name = "labMethodology";
			this.labMethodology.Size = new System.Drawing.Size(256, 16);
			this.labMethodology.TabIndex = 2;
			this.labMethodology.Text = "MPMM Home Page:";
			// 
			// btnHomePage
			// 
			this.btnHomePage.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnHomePage.Location = new System.Drawing.Point(104, 72);
			this.btnHomePage.Name = "btnHomePage";
			this.btnHomePage.Size = new System.Drawing.Size(144, 23);
			this.btnHomePage.TabIndex = 1;
			this.btnHomePage.Text = "Use current page";
			this.btnHomePage.Click += new System.EventHandler(this.btnHomePage_Click);
			// 
			// labHomePage
			// 
			this.labHomePage.Location = new System.Drawing.Point(8, 24);
			this.labHomePage.Name = "labHomePage";
			this.labHomePage.Size = new System.Drawing.Size(80, 16);
			this.labHomePage.TabIndex = 0;
			this.labHomePage.Text = "Methodology:";
			// 
			// btnDebugInfo
			// 
			this.btnDebugInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.btnDebugInfo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnDebugInfo.Location = new System.Drawing.Point(8, 880);
			this.btnDebugInfo.Name = "btnDebugInfo";
			this.btnDebugInfo.Size = new System.Drawing.Size(88, 23);
			this.btnDebugInfo.TabIndex = 8;
			this.btnDebugInfo.Text = "MPMM Setup...";
			this.btnDebugInfo.Click += new System.EventHandler(this.btnDebugInfo_Click);
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panel2.Location = new System.Drawing.Point(12, 280);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(336, 1);
			this.panel2.TabIndex = 18;
			// 
			// chkUseOfficeEditors
			// 
			this.chkUseOfficeEditors.Location = new System.Drawing.Point(8, 296);
			this.chkUseOfficeEditors.Name = "chkUseOfficeEditors";
			this.chkUseOfficeEditors.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.chkUseOfficeEditors.Size = new System.Drawing.Size(256, 24);
			this.chkUseOfficeEditors.TabIndex = 19;
			this.chkUseOfficeEditors.Text = "Use Microsoft Office for editing templates";
			this.chkUseOfficeEditors.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ShowSettings
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(376, 916);
			this.Controls.Add(this.btnDebugInfo);
			this.Controls.Add(this.gbHomePage);
			this.Controls.Add(this.gbMainUI);
			this.Controls.Add(this.gbDataManagement);
			this.Controls.Add(this.btnPageSetup);
			this.Controls.Add(this.gbAppInfo);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.gbSupport);
			this.Controls.Add(this.gbSettings);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(386, 952);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(386, 952);
			this.Name = "ShowSettings";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.Load += new System.EventHandler(this.ShowSettings_Load);
			this.gbAppInfo.ResumeLayout(false);
			this.gbSupport.ResumeLayout(false);
			this.gbDataManagement.ResumeLayout(false);
			this.gbSettings.ResumeLayout(false);
			this.gbMainUI.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.spinHistory)).EndInit();
			this.gbHomePage.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Must be set by the caller before the form loads, because the Load handler reads the
		/// serial number and trial flag from it.
		/// </summary>
		public _license License
		{
			get { return _license;}
			set { _license = value; }
		}

		public string RegisteredMessage
		{
			get { return _regMessage;}
			set { _regMessage = value; }
		}

		/// <summary>
		/// Write-only; Page Setup clicks use this content view.
		/// </summary>
		public ContentManagerEx Browser
		{
			set { _cvMain = value; }
		}

		/// <summary>
		/// A missing key makes OpenSubKey return null, and a missing value makes GetValue return
		/// null. Either case makes the next call throw NullReferenceException, which is turned into
		/// "[None found]". Other exceptions, such as registry access errors, are not caught here.
		/// </summary>
		private string readIEVersion()
		{
			try
			{
				RegistryKey subKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Internet Explorer");
				string ieVersion = subKey.GetValue("Version").ToString();
				subKey.Close();
				return ieVersion;
			}
			catch(System.NullReferenceException)
			{
				return "[None found]";
			}
		}

		/// <summary>
		/// Adds a trial suffix when the license is a trial, so the label changes after registration
		/// when this is called again.
		/// </summary>
		private string getProdName()
		{
			string productname = System.Windows.Forms.Application.ProductName;
			if(_license.IsTrial)
			{
				productname += " - Trial Version";
			}

			return productname;



		}

		/// <summary>
		/// Same pattern as readIEVersion: a missing DataAccess key or FullInstallVer value yields
		/// "[None found]".
		/// </summary>
		private string readMDACVersion()
		{
			try
			{
				RegistryKey subKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\DataAccess");
				string mdacVersion = subKey.GetValue("FullInstallVer").ToString();
				subKey.Close();
				return mdacVersion;
			}
			catch(System.NullReferenceException)
			{
				return "[None found]";
			}

		}

		/// <summary>
		/// Builds a semicolon-terminated list from the subkeys of the NDP key. For example, subkeys
		/// "v1.1.4322" and "v2.0.50727" that both have Install = 1 give "v1.1.4322;v2.0.50727;". If
		/// no subkey qualifies, the result is an empty string, and if the NDP key is missing it is
		/// "[None found]".
		/// </summary>
		private string readDotNetVersion()
		{
			try
			{
				string versions = "";
				RegistryKey netVersionKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP");
				String[] subKeyNames = netVersionKey.GetSubKeyNames();

				foreach(string s in subKeyNames)
				{
					Microsoft.Win32.RegistryKey subKey = netVersionKey.OpenSubKey(s);
					object o = subKey.GetValue("Install");

					// Some dot net keys can have 'Install' entries that return NULL,
					// so ensure we don't raise an exception here when checking for
					// installed dot net versions.
					if(o != null)
					{
						// When Install is 1, the subkey name itself is recorded as the version.
						if(((int)o) == 1)
						{
							// dot net version found
							versions += s + ";";
						}
					}
					else
					{
						// check for 'Setup' key - may indicate dot net
						// is installed
						Microsoft.Win32.RegistryKey ndpKey = subKey.OpenSubKey("Setup");

						// In this fallback, the Version value of the Setup subkey is recorded
						// instead of the subkey name, and only when InstallSuccess is 1.
						if(ndpKey != null)
						{
							// get value of InstallSuccess DWORD key.
							o = ndpKey.GetValue("InstallSuccess");

							// is setup value 1?
							if(o != null)
							{
								if(((int)o)==1)
								{
									// yep, print dot net version
									versions += ndpKey.GetValue("Version").ToString() + ";";
								}
							}
							// Each opened key is closed inside the loop, so a long subkey list
							// does not keep handles open until the end.
							ndpKey.Close();
						}

					}
					subKey.Close();
				}
				netVersionKey.Close();
				return versions;
			}
			catch(System.NullReferenceException)
			{
				return "[None found]";
			}

		}

		/// <summary>
		/// Produces four lines: OS, browser, data access, and framework list. The last line has no
		/// trailing newline. The same text feeds lblPlatformInfo, the clipboard copy and the setup
		/// file written by btnDebugInfo_Click.
		/// </summary>
		private string getPlatformInfo()
		{
			StringBuilder platform = new StringBuilder();

			// OS info
			platform.Append(Environment.OSVersion.ToString());
			platform.Append(Environment.NewLine);

			// IE info
			platform.AppendFormat("Internet Explorer {0}", readIEVersion());
			platform.Append(Environment.NewLine);

			// MDAC info
			platform.AppendFormat("MDAC {0}", readMDACVersion());
			platform.Append(Environment.NewLine);

			// .Net framework version
			platform.AppendFormat(".Net Framework {0}", readDotNetVersion());

			return platform.ToString();
		}

		/// <summary>
		/// Returns user and organization on two lines for a non-trial license; a null or trial
		/// license gives "[Not registered]".
		/// </summary>
		private string getRegInfo()
		{
			StringBuilder reg = new StringBuilder();

			if(_license != null && !_license.IsTrial)
			{
				reg.Append(_license.User);
				reg.Append(Environment.NewLine);
				reg.Append(_license.Organization);
				return reg.ToString();
			}
			else
				return "[Not registered]";
		}

		/// <summary>
		/// Runs once when the form is first shown. The mode-specific layout comes first, then the
		/// label and control filling that both modes share.
		/// </summary>
		private void ShowSettings_Load(object sender, System.EventArgs e)
		{
			if(_displayAbout)
			{
				this.gbDataManagement.Visible = false;
				this.gbSettings.Visible = false;
				this.gbMainUI.Visible = false;
				// Height 392 keeps only the app info group (top 16, height 232) and support group
				// (top 248, height 48). The bottom-anchored buttons move up with the shorter
				// client area. Equal minimum and maximum sizes stop the user from resizing.
				this.MinimumSize = new Size(386,392);
				this.MaximumSize = new Size(386,392);
				this.Height = 392;
				this.btnDebugInfo.Visible = true;
				this.btnPageSetup.Visible = false;
				this.btnDebugInfo.Visible = true;
				this.Text = "About MPMM";
			}
			else
			{
				// Stacks the visible groups with no gaps. With designer heights 48, 48, 328 and
				// 112, the tops become 16, 64, 112 and 440. formHeight is 16 + 536 + 88 = 640, and
				// the 88 leaves room below the home page group for the bottom-anchored buttons and
				// the window frame.
				this.setUpHomePageLabels();
				this.btnDebugInfo.Visible = false;
				this.gbAppInfo.Visible = false;
				this.gbSupport.Visible = false;
				this.gbDataManagement.Top = 16;
				this.gbSettings.Top = this.gbDataManagement.Top + this.gbDataManagement.Height;
				this.gbMainUI.Top = this.gbSettings.Top + this.gbSettings.Height;
				this.gbHomePage.Top = this.gbMainUI.Top + this.gbMainUI.Height;
				this.btnDebugInfo.Visible = false;
				int formHeight = 16 + this.gbDataManagement.Height + this.gbSettings.Height + this.gbMainUI.Height + this.gbHomePage.Height + 88;
				this.MinimumSize = new Size(386,formHeight);
				this.MaximumSize = new Size(386,formHeight);
				this.Height = formHeight;
			}

			// Labels in hidden groups are filled too, so lnkCopy_LinkClicked can read them in
			// either mode.
			lblProductName.Text = this.getProdName();
			lblProductVersion.Text = System.Windows.Forms.Application.ProductVersion;
			lblPlatformInfo.Text = this.getPlatformInfo();
			lblRegInfo.Text = this.getRegInfo();
			this.lblSerialNumber.Text = _license.SerialNumber;
			this.btnRegister.Visible = _license.IsTrial;
			// The email link is disabled whenever SystemVersion.IsW2K reports true.
			lnkEmail.Enabled = !SystemVersion.IsW2K();
			btnResetDialogs.Enabled = Settings.AnyDialogsSupressed();
			this.btnShowBanner.Enabled = (!Settings.IsBannerVisible);
			// Enabled while either info panel is hidden, because btnPageInfo_Click turns both on.
			this.btnPageInfo.Enabled = (!Settings.IsRelatedDocsVisible || !Settings.IsPageSummaryVisible);
			// The track bar accepts only 1 to 25, so a stored count outside that range makes this
			// assignment throw an argument exception.
			this.spinHistory.Value = Settings.HistoryPageCount;
			this.setUpHistoryLabel();
			chktreeViewBranchOption.Checked = Settings.DisplayOneTreeviewBranch;
			this.chkUseOfficeEditors.Checked = Settings.UseOfficeEditors;
			this.setToolTips();
		}

		/// <summary>
		/// Saves the deferred options and closes. Closing the window any other way skips these
		/// saves. The recent pages menu is trimmed only when the count shrinks: 25 to 10 stores 10
		/// and then trims, while 10 to 25 only stores 25.
		/// </summary>
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			if( Settings.HistoryPageCount > spinHistory.Value )
			{
				// The new count is stored before TrimRecentPagesMenu runs.
				Settings.HistoryPageCount = spinHistory.Value;
				MenuControllerEx.TrimRecentPagesMenu();
			}
			else
				Settings.HistoryPageCount = spinHistory.Value;

			Settings.DisplayOneTreeviewBranch = chktreeViewBranchOption.Checked;
			Settings.UseOfficeEditors = chkUseOfficeEditors.Checked;

			this.Close();
		}

		/// <summary>
		/// Assigns one tooltip per control. It is called at the end of Load, after
		/// InitializeComponent has created _toolTip with the components container.
		/// </summary>
		private void setToolTips()
		{
			String msg = String.Empty;
			msg = "Register your copy of MPMM";
			this._toolTip.SetToolTip(btnRegister, msg);

			msg = "Copy the MPMM info to the clipboard so you can paste it into other applications, such as email.";
			this._toolTip.SetToolTip(lnkCopy, msg);

			msg = "Visit MPMM online";
			this._toolTip.SetToolTip(lnkSupportUrl, msg);

			msg = "Email MPMM support";
			this._toolTip.SetToolTip(lnkEmail, msg);

			msg = "Backup your MPMM content and templates to a file";
			this._toolTip.SetToolTip(btnBackup, msg);

			msg = "Restore your MPMM content and templates from a file";
			this._toolTip.SetToolTip(btnRestore, msg);

			msg = "Re-enable warning messages, for example when duplicating methodologies.";
			this._toolTip.SetToolTip(btnResetDialogs, msg);

			msg = "Edit the page setup for printing pages from within MPMM.";
			this._toolTip.SetToolTip(btnPageSetup, msg);

			msg = "Show the MPMM banner on the main screen.";
			this._toolTip.SetToolTip(btnShowBanner, msg);

			msg = "Show the MPMM page information panels (summary & related documents) on the main screen.";
			this._toolTip.SetToolTip(btnPageInfo, msg);


			msg = "How many recently visited pages to remember (range 1 to 25).";
			this._toolTip.SetToolTip(spinHistory, msg);

			msg = "Change the MPMM tab options.";
			this._toolTip.SetToolTip(btnTabOptions, msg);

			msg = "Select the methodologies you want to see in the MPMM content view.";
			this._toolTip.SetToolTip(btnMethManager, msg);

			msg = "Select to limit the number of branches displayed in the MPMM content view to one.";
			this._toolTip.SetToolTip(chktreeViewBranchOption, msg);

			msg = "Select to display MPMM configuration information.";
			this._toolTip.SetToolTip(btnDebugInfo, msg);

			msg = "Select to change the banner on the MPMM main screen.";
			this._toolTip.SetToolTip(btnBranding, msg);

			msg = "Select to restore the original MPMM the banner to the main screen.";
			this._toolTip.SetToolTip(btnRestoreBanner, msg);

			msg = "Select to use Office editors when editing MPMM templates.";
			this._toolTip.SetToolTip(chkUseOfficeEditors, msg);
		}

		/// <summary>
		/// Throws if Browser was never assigned, because _cvMain is still null.
		/// </summary>
		private void btnPageSetup_Click(object sender, System.EventArgs e)
		{
			_cvMain.DoPageSetup();
		}

		/// <summary>
		/// Copies the product name and version, serial number, platform lines and registration
		/// lines, each followed by a newline, from the labels filled in Load. The true argument
		/// keeps the text on the clipboard after the application exits. Any clipboard failure is
		/// silently ignored.
		/// </summary>
		private void lnkCopy_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			StringBuilder regInfo = new StringBuilder();
			regInfo.AppendFormat("{0} v{1}", this.lblProductName.Text, this.lblProductVersion.Text);
			regInfo.Append(Environment.NewLine);
			regInfo.Append(this.lblSerialNumber.Text);
			regInfo.Append(Environment.NewLine);
			regInfo.Append(this.lblPlatformInfo.Text);
			regInfo.Append(Environment.NewLine);
			regInfo.Append(this.lblRegInfo.Text);
			regInfo.Append(Environment.NewLine);
			try
			{
				Clipboard.SetDataObject(regInfo.ToString(), true);
			}
			catch(Exception)
			{
				// no-op
			}
		}

		/// <summary>
		/// On systems where SystemVersion reports 98 or ME, the site is opened through
		/// Help.ShowHelp instead of Browser.Launch.
		/// </summary>
		private void lnkSupportUrl_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if(SystemVersion.IsW98() || SystemVersion.IsWME())
			{
				Help.ShowHelp(this, @"http://www.support-site.example");
			}
			else
				Ixbeto.MPMM.UI.Browser.Launch(@"http://www.support-site.example");
		}

		/// <summary>
		/// Passes a mailto address to Help.ShowHelp, which hands it to the shell's mail handler.
		/// </summary>
		private void lnkEmail_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Help.ShowHelp(this, @"mailto:support@support-site.example");
		}

		/// <summary>
		/// After the backup runs, the reset button is re-checked against AnyDialogsSupressed so it
		/// matches the settings now in place.
		/// </summary>
		private void btnBackup_Click(object sender, System.EventArgs e)
		{
			BackupController.DoBackup();

			this.btnResetDialogs.Enabled = Settings.AnyDialogsSupressed();
		}

		/// <summary>
		/// A restore can replace settings, so the reset button state is re-read afterwards.
		/// </summary>
		private void btnRestore_Click(object sender, System.EventArgs e)
		{
			BackupController.DoRestore();

			this.btnResetDialogs.Enabled = Settings.AnyDialogsSupressed();
		}

		/// <summary>
		/// Clears the suppressed optional warnings, then re-reads the state, which normally leaves
		/// the button disabled.
		/// </summary>
		private void btnResetDialogs_Click(object sender, System.EventArgs e)
		{

			Settings.ResetOptionalWarnings();

			this.btnResetDialogs.Enabled = Settings.AnyDialogsSupressed();
		}

		/// <summary>
		/// Disables its own button after turning the banner on, matching the rule in Load that
		/// enables it only while the banner is hidden.
		/// </summary>
		private void btnShowBanner_Click(object sender, System.EventArgs e)
		{
			Settings.IsBannerVisible = true;
			((Button)sender).Enabled = false;
		}

		/// <summary>
		/// Turns on both panels, so the Load condition (either panel hidden) is no longer true.
		/// </summary>
		private void btnPageInfo_Click(object sender, System.EventArgs e)
		{
			Settings.IsPageSummaryVisible = true;
			Settings.IsRelatedDocsVisible = true;
			((Button)sender).Enabled = false;
		}

		/// <summary>
		/// Refreshes the label while dragging; the value itself is saved only in btnClose_Click.
		/// </summary>
		private void spinHistory_Scroll(object sender, System.EventArgs e)
		{
			setUpHistoryLabel();
		}

		/// <summary>
		/// Uses a singular phrase for 1; for example, 7 gives "Keep last 7 pages".
		/// </summary>
		private void setUpHistoryLabel()
		{
			String value = "Keep last page";
			if( spinHistory.Value > 1 )
				value = String.Format("Keep last {0} pages", spinHistory.Value );
			this.labValue.Text = value;
		}

		/// <summary>
		/// Shows the license's registration form. On success it waits, revalidates the license for
		/// MainLayoutEnt and refreshes the labels and register button. If the new license is no
		/// longer a trial, it strips trial content and makes all documents editable. It then either
		/// asks for a restart on 98/ME and closes, or raises RegistrationSuccessful.
		/// </summary>
		private void btnRegister_Click(object sender, System.EventArgs e)
		{
			// take a copy of the current license object to cross-check later.
			bool isTrial = _license.IsTrial;

			// show the registration form from the Xheo.Licensing object
			bool isRegistered = _license.ShowRegistrationForm();

			// Nothing changes when the registration form reports failure or is cancelled.
			if( isRegistered )
			{
				// allow MPMM (and the registration dialog) to be refreshed
				Application.DoEvents();

				// pause for two seconds for the dialog to close
				System.Threading.Thread.Sleep(2000);

				// validate the updated license and retrieve its settings
				_license = System.ComponentModel.LicenseManager.Validate(typeof(MainLayoutEnt), this) as _license;

				// allow stuff to happen
				Application.DoEvents();

				// show the new info in the about dialog

				lblProductName.Text = this.getProdName();
				// These refreshes use the revalidated _license, so the serial number, register
				// button and "Registered To" text reflect the new state.
				this.lblSerialNumber.Text = _license.SerialNumber;
				this.btnRegister.Visible = _license.IsTrial;
				lblRegInfo.Text = this.getRegInfo();

				// if the license has changed from trial to full paid version.....
				if(!_license.IsTrial)
				{
					// remove the document(s) that is/are aimed only at the trial version
					// of the software, and its contents, from the content tree
					DocumentBaseCollection docs = DocumentController.GetDocuments("Free Trial.htm", true);
					// Each document matching "Free Trial.htm" is removed from the content tree.
					foreach(DocumentBase doc in docs)
					{
						ContentTreeController.RemoveDocument(doc, false);
					}

					// remove welcome messages used in the trial version from all methodologies
					DocumentController.DeleteTrialWelcomePages();

					// ensure all documents are editable (marked as 1 for UserEditable in XML)
					DocumentController.ToggleUserEditableFlagForAllDocuments(true);
				}

				// On 98/ME the user is told to restart and the dialog closes, and the event is not
				// raised.
				if(SystemVersion.IsW98() || SystemVersion.IsWME())
				{
					MessageBox.Show(this, "Please restart MPMM to complete your registration and access all the great full-version features!", "Registration Successful", MessageBoxButtons.OK, MessageBoxIcon.Information);
					this.Close();
				}
				else
				{
					// Checked because the event has no handler unless the caller subscribed.
					if(this.RegistrationSuccessful != null)
					{
						RegistrationEventArgs regArgs = new RegistrationEventArgs(_license);
						RegistrationSuccessful(this, regArgs);
						Application.DoEvents();
					}
				}
			}
		}

		#region Registration Events

		/// <summary>
		/// Raised only after a successful registration on systems other than 98/ME, carrying the
		/// revalidated license.
		/// </summary>
		public event RegistrationSuccessfulEventHandler RegistrationSuccessful;
		#endregion

		/// <summary>
		/// Reachable only when a current document exists; stores its ID as the home page and
		/// refreshes the labels.
		/// </summary>
		private void btnHomePage_Click(object sender, System.EventArgs e)
		{
			Settings.HomeDocumentID = _currentDocument.ID;
			setUpHomePageLabels();
		}
		
		/// <summary>
		/// Shows the methodology and page name of the stored home document, or a notice and an
		/// empty page label when no such document exists. It is called in Options mode during Load
		/// and after each change.
		/// </summary>
		private void setUpHomePageLabels()
		{
			if( DocumentController.DocumentExists(Settings.HomeDocumentID, true) )
			{
				DocumentBase doc = DocumentController.GetDocument(Settings.HomeDocumentID, true);
				Methodology mth = MethodologyController.GetMethodology(doc.MethodologyID, true);
				this.labMethodology.Text = mth.Name;
				this.labPage.Text = doc.Name;
			}
			else
			{
				this.labMethodology.Text = "No home page has been set up.";
				this.labPage.Text = "";
			}
		}

		/// <summary>
		/// Both option dialogs are modal and are disposed after they close, because ShowDialog does
		/// not dispose the form.
		/// </summary>
		private void btnTabOptions_Click(object sender, System.EventArgs e)
		{
			TabOptions tabopt = new TabOptions();
			tabopt.ShowDialog();
			tabopt.Dispose();
		}

		private void btnMethManager_Click(object sender, System.EventArgs e)
		{
			HideMethodologies methManager = new HideMethodologies();
			methManager.ShowDialog();
			methManager.Dispose();
		}

		/// <summary>
		/// Writes the platform info, user name, domain name and current document details to a text
		/// file and opens it in Notepad, then opens the user data file in a second Notepad. Any
		/// exception is reported in a message box, and steps that already ran are not undone.
		/// </summary>
		private void btnDebugInfo_Click(object sender, System.EventArgs e)
		{
			try
			{
				string pageDetails = "";
				int docID = SectionTabsController.GetCurrentDocumentID();
				if(DocumentController.DocumentExists(docID, true))
				{
					Ixbeto.MPMM.Document doc = DocumentController.GetDocument(docID, true);
					if(doc != null)
						pageDetails = String.Format("Document details - {0}", doc.ToString());
				}

				// StreamWriter with a path overwrites any existing file at that location.
				System.IO.TextWriter tw = new System.IO.StreamWriter(@"C:\MPMM.txt");
				tw.WriteLine(this.getPlatformInfo());
				tw.WriteLine(String.Format("User name - {0}", Environment.UserName));
				tw.WriteLine(String.Format("User domain name - {0}", Environment.UserDomainName));
				if(pageDetails != "")
					tw.WriteLine(pageDetails);
				tw.Close();

				Process notepad = new Process();
				notepad.StartInfo.FileName = @"notepad.exe";
				notepad.StartInfo.Arguments = @"C:\MPMM.txt";
				notepad.Start();

							
				// Builds LocalApplicationData\CompanyName\ProductName\UserData.xml from the
				// application's company and product names.
				string applicationData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Application.CompanyName);
				applicationData = Path.Combine(applicationData, Application.ProductName);
				string filename = Path.Combine(applicationData, "UserData.xml");

				Process notepad2 = new Process();
				notepad2.StartInfo.FileName = @"notepad.exe";
				notepad2.StartInfo.Arguments = filename;
				notepad2.Start();

			}
			catch(Exception ex)
			{
				MessageBox.Show(String.Format("An error occurred getting MPMM setup information.{0}{0}{1}", Environment.NewLine, ex.Message), "Failed to get debug data.", MessageBoxButtons.OK, MessageBoxIcon.Information );
			}
		}

		/// <summary>
		/// Copies the chosen image over MPMMBanner.jpg in the temp folder, overwriting any earlier
		/// copy, and takes effect on the next start. IsBrandingApplied is set only after the copy
		/// succeeds. An IOException, for example while the banner file is in use, leads to a
		/// restart message.
		/// </summary>
		private void btnBranding_Click(object sender, System.EventArgs e)
		{
			fdImage.Filter = "Image files (*.jpg, *.jpeg)|*.jpg;*.jpeg;)";
			if( fdImage.ShowDialog() == DialogResult.OK )
			{
				string fn = fdImage.FileName;
				try
				{
					File.Copy(fn, Path.Combine(Settings.MPMMTempFilePath, "MPMMBanner.jpg"), true);
					MessageBox.Show("Your banner will be applied to the main screen the next time you start MPMM.", "Banner updated", MessageBoxButtons.OK, MessageBoxIcon.Information );
					Settings.IsBrandingApplied = true;
				}
				catch(IOException)
				{
					MessageBox.Show("MPMM could not overwrite the existing banner, please restart MPMM before trying again.");
				}
				catch(UnauthorizedAccessException ex)
				{
					// Raised when the chosen image cannot be read or the banner file is read-only.
					ErrorDisplay.ShowError(ex);
				}
			}
		}

		/// <summary>
		/// Only clears the branding flag; the copied banner file stays in the temp folder.
		/// </summary>
		private void btnRestoreBanner_Click(object sender, System.EventArgs e)
		{
			Settings.IsBrandingApplied = false;
			MessageBox.Show("The original MPMM banner will be restored to the main screen the next time you start MPMM.", "Banner restored", MessageBoxButtons.OK, MessageBoxIcon.Information );
		}


	}
}
