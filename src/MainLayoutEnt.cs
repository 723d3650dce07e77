/*
 * Builds the main window of the enterprise edition and runs its whole startup inside the
 * constructor. The constructor validates the licence, settles the database folder, restores any
 * pending backup, runs first-run work and database updates, and then builds the controls and
 * restores the saved layout. Any failing step sets the static _abort flag, so Main skips
 * Application.Run and OnLoad exits. After startup, page loads go through loadDoc, usually by way
 * of bindContent; together they fill the tree, main view, summary and related-topics panels and
 * keep the _pCont history in step. The closing handler writes window and panel layout back to
 * Settings, and the constructor reads it on the next start.
 */
using Microsoft.Win32;
using System;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using Ixbeto.MPMM;
using Ixbeto.MPMM.Config;
using Ixbeto.MPMM.UI;
using Qios.DevSuite.Components;
using Xheo.Licensing;

namespace MPMM
{
    /// <summary>
    /// The constructor's LicenseManager.Validate call finds its licence provider through this
    /// attribute, and the licence it returns becomes _license.
    /// </summary>
    [LicenseProvider(typeof(ExtendedLicenseProvider))]
    public class MainLayoutEnt : System.Windows.Forms.Form
    {
        /// <summary>
        /// Static so that Main can read it after the constructor has returned. Every failed startup
        /// step sets it, and OnLoad checks it again before the form loads.
        /// </summary>
        private static bool _abort = false;
        /// <summary>
        /// Appended to the title while the licence is a trial and removed with String.Replace after
        /// registration, so the title must contain this exact text for the removal to work.
        /// </summary>
        private const String _trialText = " - Trial Version";
        /// <summary>
        /// Handed to the settings dialog as RegisteredMessage in doShowSettings.
        /// </summary>
        private const String _regMessage = "Your registration was successful.\r\nYou now have unlimited access to all of the project management phases, activities, tasks, processes, descriptions, charts, tables and practical examples provided within this valuable product.";
        private const String METHLIST_SEPARATOR = " ------------------------ ";
        private const String METHLIST_MANAGELABEL = "Manage Methodologies...";
        /// <summary>
        /// Command values for ShowWindowAsync. Some names share a value: SW_NORMAL equals
        /// SW_SHOWNORMAL, SW_MAXIMIZE equals SW_SHOWMAXIMIZED, and SW_MAX equals SW_FORCEMINIMIZE.
        /// In this class only SW_SHOWMAXIMIZED is passed, on first run.
        /// </summary>
        public enum ShowWindowConstants: int
        {
            SW_HIDE = 0,
            SW_SHOWNORMAL = 1,
            SW_NORMAL = 1,
            SW_SHOWMINIMIZED = 2,
            SW_SHOWMAXIMIZED = 3,
            SW_MAXIMIZE = 3,
            SW_SHOWNOACTIVATE = 4,
            SW_SHOW = 5,
            SW_MINIMIZE = 6,
            SW_SHOWMINNOACTIVE = 7,
            SW_SHOWNA = 8,
            SW_RESTORE = 9,
            SW_SHOWDEFAULT = 10,
            SW_FORCEMINIMIZE = 11,
            SW_MAX = 11        
        }

        /// <summary>
        /// Posts a show-state change to the window without waiting for it to be processed. The
        /// constructor uses it to maximise the form on first run, while it is still running.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "ShowWindowAsync")]
        public static extern int ShowWindowAsync(IntPtr hWnd, int swCommand);
        
        /// <summary>
        /// Called at the end of a successful constructor to bring the main window to the front.
        /// </summary>
        [DllImport("USER32.DLL", SetLastError = true)]
        private static extern uint SetForegroundWindow (IntPtr hwnd);
        
        /// <summary>
        /// Stops drawing of one window while panels are resized or the tree is filled; passing
        /// IntPtr.Zero unlocks it. Every lock in this class is followed by an unlock later in the
        /// same method.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "LockWindowUpdate")]
        public static extern bool LockWindowUpdate(IntPtr hWndLock);

        #region Licensing
        /// <summary>
        /// Set by validation in the constructor and replaced on successful registration. A null
        /// value counts as a licence failure in OnLoad. Dispose releases it.
        /// </summary>
        Xheo.Licensing.ExtendedLicense _license = null;
        /// <summary>
        /// Set when branding replaces the standard banner image.
        /// </summary>
        private bool _isBranded = false;
        #endregion
        #region Page Variables
        /// <summary>
        /// Share of the page-info holder's height given to the summary when both the summary and
        /// related topics are visible. It starts at 0.5, is replaced by the stored setting unless
        /// that setting is -1, is updated after a splitter drag and is saved on close. Example: a
        /// 400 pixel holder with ratio 0.5 gives the summary 200 pixels.
        /// </summary>
        private double _pageInfoRatio = 0.5;
        /// <summary>
        /// Back and forward history of loaded pages. Its current document drives the Back and
        /// Forward buttons, trial printing and delete handling.
        /// </summary>
        private PageController _pCont;
		private int _picTopStartX = 0;
		private int _picTopStartY = 0;
		
        private string _userExportPath = "";
        
        /// <summary>
        /// Stays -1 until the constructor reads the default methodology. reloadMethodology keeps it
        /// in step with _methodology, and loadDoc compares it with each page's methodology to
        /// decide whether to switch.
        /// </summary>
        private int _methodologyID = -1;
        private Methodology _methodology = null;
        /// <summary>
        /// True until the constructor completes. While it is true, scalePageInfo may hide the
        /// banner but never shows it.
        /// </summary>
        private bool _isStartup = true;

        /// <summary>
        /// The page shown in the views, or null after unbindDoc or after the loaded page is
        /// deleted. The edit, save-as, duplicate and favourites handlers read its members, so they
        /// need a page to be loaded.
        /// </summary>
        private Document _currentlyLoadedDocument = null;
        /// <summary>
        /// Created once and reused for every search; miSearch_Click sets its methodology before
        /// each show.
        /// </summary>
        private Ixbeto.MPMM.UI.MethodologySearch mSearch = new Ixbeto.MPMM.UI.MethodologySearch();
        /// <summary>
        /// Filled from the executing assembly's version in the constructor; if reading it fails,
        /// startup aborts.
        /// </summary>
        private string _currentAppVersion = string.Empty;
        #endregion
        
        private ContentTree cTree;
        private Ixbeto.MPMM.UI.SectionTabs secTabs;
        private Ixbeto.MPMM.UI.ImportMethodology _importMeth;
        private Dotnetrix.Controls.TabPageEX tabPageEX1;
        private System.Windows.Forms.Panel pnlMethManager;
        private System.Windows.Forms.Panel pnlBottomHolder;
        private System.Windows.Forms.Panel pnlTreeBG;
        private System.Windows.Forms.Panel pnlRightHolder;
        /// <summary>
        /// Holds the summary and related-topics panels. It is hidden when both are switched off,
        /// and its width and height are saved on close and reapplied on the next start.
        /// </summary>
        private System.Windows.Forms.Panel pnlPageInfoHolder;
        private System.Windows.Forms.Panel pnlPageHolder;
        private System.Windows.Forms.PictureBox pbBannerClose;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Main splitter between the tree pane and the content area. MainLayout_Resize uses its
        /// MinExtra to keep the content area wide enough.
        /// </summary>
        private Ixbeto.MPMM.UI.ImageSplitter splMain;
        /// <summary>
        /// Separates the page view from the info holder. Its MinExtra is the width that
        /// MainLayout_Resize compares the main view against.
        /// </summary>
        private Ixbeto.MPMM.UI.ImageSplitter splContent;
        private System.Windows.Forms.Panel panel1;
        private Ixbeto.MPMM.UI.MPMMButtonBar mainBtnBar;

        #region translations
        private Ixbeto.MPMM.UI.MPMMMainMenuEx mainMenu;

        #endregion

        private System.Windows.Forms.Panel pnlSummaryHolder;
        private System.Windows.Forms.Panel pnlRelDocsHolder;
        /// <summary>
        /// Divides the info holder between summary and related topics. A drag recalculates
        /// _pageInfoRatio, and scalePageInfo uses its MinSize and MinExtra as limits.
        /// </summary>
        private System.Windows.Forms.Splitter splPageInfo;
        private Ixbeto.MPMM.UI.RelatedContentEmbossedPanel relDocs;
        private Ixbeto.MPMM.UI.PageInfoEmbossedPanel cSummary;
        private System.Windows.Forms.Panel pnlContentHolder_0_LightBlue;
        private System.Windows.Forms.Panel pnlContentHolder_0_Turq;
        private System.Windows.Forms.Panel pnlContentHolder_0_DarkBlue;
        private System.Windows.Forms.Panel pnlTabMerger;
        /// <summary>
        /// Banner strip, 48 pixels high. doHideTopBanner and doShowTopBanner move pnlBottomHolder
        /// by its height.
        /// </summary>
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.PictureBox pbRightImage;
        private System.Windows.Forms.Panel panBlack;
        private InfoContainer infoContainer1;
        private System.Windows.Forms.Panel panBrown01;
        private System.Windows.Forms.Panel panBrown02;
        private System.Windows.Forms.Panel panBrown03;
        private System.Windows.Forms.Panel panBrown04;
        private System.Windows.Forms.Panel panBrown05;
        private System.Windows.Forms.Panel panBrown06;
        private System.Windows.Forms.Panel panWhite;
        /// <summary>
        /// Main page view. loadDoc fills it, and its LoadedDoc is read by the home button and by
        /// MainLayout_Load.
        /// </summary>
        private ContentManagerEx cvMain;
        /// <summary>
        /// Locator dialog kept by SetupMPMMDatabase. The constructor's missing-database branch uses
        /// a local variable with the same name instead.
        /// </summary>
        private MPMMDatabaseLocator loc;

        /// <summary>
        /// Passes the path to the main menu class's static check. It is used both for newly chosen
        /// folders and for the stored folder at startup.
        /// </summary>
        private bool IsDatabaseLocationOK(string path) 
        {
            return MPMMMainMenuEx.IsDatabaseLocationOK(path);
        }

        /// <summary>
        /// Chooses the database folder by checking which data-source library sits beside the
        /// executable. With the locator library present (multi-user), a first run asks for a
        /// folder; on a later run, an existing single-user database is either copied to a chosen
        /// folder or renamed so that a new database is started. With only the client library, the
        /// single-user locator opens on first run or whenever a single-user database exists.
        /// Returning false aborts startup. If neither library exists, nothing is asked and the
        /// result is true.
        /// </summary>
        private bool SetupMPMMDatabase()
        {
            this.Cursor = Cursors.WaitCursor;
            // The locator library is tested first, so it decides the mode when both files are
            // present.
            bool hasMSDataSource = File.Exists(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "MPMMLocator.dll"));
            bool hasRemoteDataSource = File.Exists(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "MPMMClient.dll"));
            if (hasMSDataSource)
            {
                // On a later run, only an existing single-user database needs handling. Otherwise
                // the current setup stays and the method returns true.
                if (!Settings.IsFirstRun)
                {
                    if (Settings.HasStandaloneDatabase())
                    {
                        string msg = string.Format("MPMM has located an existing single user database on your hard drive, would you like to use it for your multi-user version of MPMM?{0}{0}Press \"Yes\" to use this database or \"No\" to use a new MPMM database.", Environment.NewLine);
                        DialogResult dlgRes = MessageBox.Show(msg, "Database upgrade", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (dlgRes == DialogResult.Yes)
                        {
                            loc = new MPMMDatabaseLocator(false); //multi-user mode
                            if (loc.ShowDialog() == DialogResult.OK)
                            {
                                if (IsDatabaseLocationOK(loc.path))
                                {
                                    // Yes keeps the user's data: the single-user database is
                                    // copied into the chosen folder rather than a base path being
                                    // set up for a new one.
                                    Settings.CopyExistingDatabaseToNewLocation(loc.path);
                                    this.Cursor = Cursors.Default;
                                    return true;
                                }
                                else
                                    return false;
                            }
                        }
                        else if (dlgRes == DialogResult.No)
                        {
                            // Setting IsFirstRun here also makes the constructor skip its
                            // missing-database check and run its first-run block against the new
                            // folder.
                            Settings.IsFirstRun = true; //force a new database to be created
                            Settings.RenameStandAloneDatabase(); //rename this so it can be copied over onto the new, multiuser database
                            loc = new MPMMDatabaseLocator(false); //multi-user mode
                            if (loc.ShowDialog() == DialogResult.OK)
                            {
                                if (IsDatabaseLocationOK(loc.path))
                                {
                                    Settings.SetUpBasePath(loc.path);
                                    this.Cursor = Cursors.Default;
                                    return true;
                                }
                                else
                                    return false;
                            }
                        }
                    }
                }
                else //no registry key so ask for a database location
                {
                    loc = new MPMMDatabaseLocator(false); //multi-user mode
                    if (loc.ShowDialog() == DialogResult.OK)
                    {
                        if (IsDatabaseLocationOK(loc.path))
                            Settings.SetUpBasePath(loc.path);
                        else
                            return false;
                    }
                    else
                    {
                        // Cancelling the locator on a first run ends startup. In the Yes and No
                        // branches above, cancelling falls through to the final true.
                        MessageBox.Show("You must supply a valid database location, please restart MPMM and try again.", "Missing folder", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;

                    }
                }
            }

            else if (hasRemoteDataSource)
            {
                // The condition reduces to IsFirstRun or HasStandaloneDatabase: on a later run
                // without a single-user database, nothing is asked.
                if (Settings.IsFirstRun || (!Settings.IsFirstRun && Settings.HasStandaloneDatabase()))
                {
                    if (Settings.HasStandaloneDatabase())
                        Settings.RenameStandAloneDatabase();
                    loc = new MPMMDatabaseLocator(true); //1-user mode mode
                    if (loc.ShowDialog() == DialogResult.OK)
                    {
                        if (IsDatabaseLocationOK(loc.path))
                            Settings.SetUpBasePath(loc.path);
                        else
                            return false;
                    }
                    else
                    {
                        MessageBox.Show("You must supply a valid database location, please restart MPMM and try again.", "Missing folder", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
            }
            this.Cursor = Cursors.Default;
            return true;
        }

        /// <summary>
        /// Runs the whole startup in a fixed order: licence, version, database folder, database
        /// file check, splash and controls, backup restore, first-run tasks, database update, then
        /// controller and layout setup. ContentController and the tree controller are initialised
        /// only after the database has been restored and updated. Every early return sets _abort,
        /// and the catch below does the same for unexpected errors.
        /// </summary>
        public MainLayoutEnt()
        {

            try
            {
                // The as-cast gives null if the provider returns a licence of another type, and
                // OnLoad treats a null licence as a failure.
                _license = LicenseManager.Validate(typeof(MainLayoutEnt), this) as ExtendedLicense;
            }
            catch (LicenseException le)
            {
                Trace.WriteLine(le.ToString());
                // The exception's message text decides the reaction. A rolled-back clock gets its
                // own explanation, declining the trial terms shows nothing, and any other failure
                // shows the plain error. Startup aborts in every case.
                if (le.Message.IndexOf("The clock has been rolled back") >= 0)
                    ErrorDisplay.ShowError(le, "This license seems to be invalid because the clock has been rolled back on your computer. Please contact support for more information.");
                else if (le.Message.IndexOf("Did not accept terms of trial.") == -1)
                    ErrorDisplay.ShowError(le);
                _abort = true;
                return;
            }
            catch (Exception ex)
            {
                _abort = true;
                ErrorDisplay.ShowError(ex);
                return;
            }

            try
            {
                // Read from the executing assembly. A failure here aborts startup, just as a
                // licence failure does.
                _currentAppVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            catch (Exception e)
            {
                _abort = true;
                ErrorDisplay.ShowError(e);
                return;
            }

            try
            {
                // SetupMPMMDatabase can set IsFirstRun, so the existing-install checks below must
                // come after it.
                if (!SetupMPMMDatabase())
                {
                    _abort = true;
                    return;
                }
                if (!Settings.IsFirstRun)
                {
                    // For an existing install, the stored folder must pass the same check as a
                    // newly chosen one before the user database file is looked for.
                    if (!IsDatabaseLocationOK(Settings.MPMMAppDataPath))
                    {
                        _abort = true;
                        return;
                    }
                    else
                    {
                        // If the user database file is missing, the user can point at another
                        // folder. Even a valid choice ends this run: the path is saved through
                        // updateConfig and the user is told to restart.
                        if (!File.Exists(Path.Combine(Settings.MPMMAppDataPath, "MPMMUser.dat")))
                        {
                            string msg = string.Format("Your MPMM database cannot be located, please try to find the database.{0}{0}The missing database is - {1}", Environment.NewLine, Path.Combine(Settings.MPMMAppDataPath, "MPMMUSer.dat"));
                            MessageBox.Show(msg, "Database not available", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            MPMMDatabaseLocator loc = new MPMMDatabaseLocator(true); //1-user mode
                            if (loc.ShowDialog() == DialogResult.OK)
                            {
                                if (MPMMMainMenuEx.IsDatabaseLocationOK(loc.path, true))
                                {
                                    Settings.SetUpBasePath(loc.path);
                                    Settings.updateConfig();
                                    string newDBMsg = string.Format("Your MPMM database location has been successsfully changed.{0}{0}MPMM will close down now, please restart MPMM to use the new database location.", Environment.NewLine);
                                    MessageBox.Show(newDBMsg, "Database Change Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    _abort = true;
                                    return;
                                }
                                else
                                {
                                    MessageBox.Show("The location you specified was not valid, when MPMM restarts please try again.", "Database location not valid", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    _abort = true;
                                    return;
                                }

                            }
                            else
                            {
                                _abort = true;
                                return;
                            }
                        }
                    }

                }

                // From here on, progress is reported through SetStatus on the splash screen.
                MPMMSplash.ShowSplashScreen(this);

                // InitializeComponent must run before SetupMenus, which hands mainBtnBar to the
                // menu and places the menu in panel1.
                InitializeComponent();
                SetupMenus();
                MPMMSplash.SetStatus("Reading Configuration");

                // Set before the later code that reads the edition, such as secTabs.Edition below.
                Settings.ProductEdition = ProductEdition.Enterprise;

                #region Backup checks

                //Check if there is an updated DB to restore
                if (Settings.TempRestorePath != "")
                {
                    try
                    {
                        // A restore left pending in TempRestorePath is applied at startup, before
                        // any content is read. The first .dat file replaces the user database, and
                        // each subfolder replaces the folder with the same name under the HTML
                        // resources path. When several .dat files exist, only the first is moved.
                        if (Directory.Exists(Settings.TempRestorePath))
                        {
                            MPMMSplash.SetStatus("Restoring Backup ...");
                            DirectoryInfo tempBackupDir = new DirectoryInfo(Settings.TempRestorePath);
                            FileInfo[] datFiles = tempBackupDir.GetFiles("*.dat");
                            if (datFiles.Length > 0)
                            {
                                //Restore User DB                            
                                if (File.Exists(Settings.UserDatasourcePath))
                                    File.Delete(Settings.UserDatasourcePath);
                                // The old file is deleted first because File.Move throws when the
                                // target already exists.
                                File.Move(datFiles[0].FullName, Settings.UserDatasourcePath);
                            }
                            DirectoryInfo[] tempDBFolders = tempBackupDir.GetDirectories();
                            foreach (DirectoryInfo tempDBFolder in tempDBFolders)
                            {
                                string replaceFolder = Path.Combine(Settings.UserHtmlResourcesPath, tempDBFolder.Name);
                                if (Directory.Exists(replaceFolder))
                                    Directory.Delete(replaceFolder, true);
                                // Any existing folder is removed first because Directory.Move
                                // throws when the target exists.
                                Directory.Move(tempDBFolder.FullName, replaceFolder);
                            }

                            // A non-recursive delete needs an empty folder. For example, a second
                            // .dat file is never moved, so this call throws IOException, which the
                            // catch below turns into an abort.
                            Directory.Delete(Settings.TempRestorePath);

                            // Need to clean User Favourites as contents might have changed
                            Settings.UserFavourites = "";
                            Settings.UserRecentPages = "";

                        }

                        // Cleared even when the folder no longer exists, so a missing restore
                        // folder is not looked for again on later starts.
                        Settings.TempRestorePath = "";
                    }
                    catch (IOException ex)
                    {
                        MPMMSplash.CloseForm();
                        ErrorDisplay.ShowError(ex, "The backup could not be restored. Make sure you close all running instances of MPMM, and then relaunch the application.");
                        _abort = true;
                        return;
                    }
                }
                #endregion


                MPMMSplash.SetStatus("Initializing.");

                if (Settings.IsFirstRun) //first run - the test for a registry key
                {

                    #region First Run Tasks
                    MPMMSplash.SetStatus("Setting first-run configuration");
                    bool updateCore;
                    bool copyTemplateDB;
                    bool doCompression;
                    Assembly asm = Assembly.GetAssembly(typeof(MainLayoutEnt));
                    // SetFirstRun reports through three out flags which one-off steps this install
                    // needs; each step below runs only if its flag is set.
                    Settings.SetFirstRun(Application.ExecutablePath, asm, out updateCore, out copyTemplateDB, out doCompression);

                    MPMMSplash.SetStatus("One-off Initialization of  "
                        + Environment.NewLine
                        + " MPMM Content Database taking place."
                        + Environment.NewLine
                        + "Please wait.");
                    // The steps run in this order: template copy, compression, image extraction
                    // (only after a template copy), stylesheet copy, then the core import.
                    if (copyTemplateDB)
                        Settings.CopyTemplateDB();
                    if (doCompression)
                    {
                        MPMMSplash.SetStatus("One-off Compression of "
                        + Environment.NewLine
                        + " MPMM Content Database taking place."
                        + Environment.NewLine
                        + "Please wait.");
                        DocumentController.CompressBinaryContent();
                    }
                    if (copyTemplateDB)
                        createFirstRunImages();
                    Settings.CopyStylesheets(Application.ExecutablePath);
                    #endregion

                    // The core content import is a modal dialog, so startup waits until it closes.
                    if (updateCore)
                    {
                        MPMMSplash.SetStatus("Updating Core Content");
                        _importMeth = new ImportMethodology();
                        _importMeth.ShowDialog();
                    }
                }
                // Checked on every start, not only the first, so an older database is brought up
                // to date before the views are initialised below.
                if (DatabaseUpdateController.IsDatabaseUpdateRequired(true))
                {
                    MPMMSplash.SetStatus("Updating the MPMM Content Database to the latest version." + Environment.NewLine + "Please wait.");
                    DatabaseUpdateController.UpdateDatabase(true);
                }



                #region Initializing controls
                MPMMSplash.SetStatus("Initializing UI");

                // With a full licence, this runs on every start: trial welcome pages are removed
                // and every page is marked user-editable.
                if (!_license.IsTrial)
                {
                    Ixbeto.MPMM.DocumentController.DeleteTrialWelcomePages();
                    Ixbeto.MPMM.DocumentController.ToggleUserEditableFlagForAllDocuments(true);
                }
                // The controllers receive the controls they drive. Later static calls on the tree,
                // content and section-tab controllers depend on these Init calls.
                Ixbeto.MPMM.UI.ContentTreeController.Init(cTree);
                Ixbeto.MPMM.UI.ContentController.Init(cvMain, cSummary, relDocs);
                mainMenu.IsTrial = _license.IsTrial;

                // Double buffering, with all painting done in WM_PAINT, lets the form redraw
                // without flicker.
                this.SetStyle( ControlStyles.DoubleBuffer | 
                               ControlStyles.UserPaint | 
                               ControlStyles.AllPaintingInWmPaint, true);
                _picTopStartX = 641;
                _picTopStartY = 31;
                _pCont = new PageController();

                #endregion

                #region Layout
                // On first run, the form is shown maximised and every size setting is set to -1,
                // the marker for "no saved value" that the else branch and MainLayout_Closing also
                // use. Clearing IsFirstRun here ends first-run handling for later starts.
                if (Settings.IsFirstRun)
                {
                    ShowWindowAsync(this.Handle, (int)ShowWindowConstants.SW_SHOWMAXIMIZED);
                    Ixbeto.MPMM.Config.Settings.AppHeight = -1;
                    Ixbeto.MPMM.Config.Settings.AppWidth = -1;
                    Ixbeto.MPMM.Config.Settings.AppX = -1;
                    Ixbeto.MPMM.Config.Settings.AppY = -1;
                    Ixbeto.MPMM.Config.Settings.MethodologyManagerPanelWidth = -1;
                    Ixbeto.MPMM.Config.Settings.PageInfoPanelWidth = -1;
                    Ixbeto.MPMM.Config.Settings.PageInfoPanelHeight = -1;

                    Ixbeto.MPMM.Config.Settings.PageInfoSplitterRatio = _pageInfoRatio;
                    
                    Ixbeto.MPMM.Config.Settings.IsFirstRun = false;
                }
                else
                {
                    
                    MPMMSplash.SetStatus("Performing layout");
                    
                    //If the size settings are uninitialised we use a default value
                    if (Ixbeto.MPMM.Config.Settings.AppHeight == -1 && Ixbeto.MPMM.Config.Settings.AppWidth == -1)
                    {
                        // With no saved window size, the page panel gets a default width of 500
                        // and the form keeps its maximised start state.
                        pnlPageHolder.Width = 500;
                        splContent.Location.Offset(0, 200); //simulate the SplitContainer.SplitterDistance property
                    }
                    else
                    {
                        StartPosition = FormStartPosition.Manual; //we need to do this otherwise the desktop position will have no affect
                        WindowState = FormWindowState.Normal;
                        Height = Ixbeto.MPMM.Config.Settings.AppHeight;
                        Width = Ixbeto.MPMM.Config.Settings.AppWidth;
                        // Restores the saved bounds of a normal window. MainLayout_Closing stores
                        // them only when the window was neither maximised nor minimised.
                        SetDesktopLocation(Ixbeto.MPMM.Config.Settings.AppX, Ixbeto.MPMM.Config.Settings.AppY);	
                    }

                    // Each panel dimension and the splitter ratio is applied only if it was saved,
                    // that is, if it is not -1.
                    if (Ixbeto.MPMM.Config.Settings.MethodologyManagerPanelWidth != -1)
                    {
                        pnlMethManager.Width = Ixbeto.MPMM.Config.Settings.MethodologyManagerPanelWidth;
                    }

                    if (Ixbeto.MPMM.Config.Settings.PageInfoPanelWidth != -1)
                    {
                        pnlPageInfoHolder.Width = Ixbeto.MPMM.Config.Settings.PageInfoPanelWidth;                        
                    }

                    if (Ixbeto.MPMM.Config.Settings.PageInfoPanelHeight != -1)
                    {
                        pnlPageInfoHolder.Height = Ixbeto.MPMM.Config.Settings.PageInfoPanelHeight;
                    }
                    if (Ixbeto.MPMM.Config.Settings.PageInfoSplitterRatio != -1)
                        _pageInfoRatio = Ixbeto.MPMM.Config.Settings.PageInfoSplitterRatio;

                    // Applies the panel visibility settings and splits the info holder's height
                    // using the ratio just restored.
                    scalePageInfo();                        
                }
                #endregion

                #region Page controller & trial check

                if (_license != null)
                {
                    _methodologyID = Settings.DefaultMethodologyID;
                    _methodology = MethodologyController.GetMethodology(_methodologyID, true);
                    // If the saved default methodology no longer exists, the system methodology is
                    // loaded and stored as the new default.
                    if (_methodology == null)
                    {
                        Settings.DefaultMethodologyID = Settings.SystemMethodologyID;
                        _methodologyID = Settings.SystemMethodologyID;
                        _methodology = MethodologyController.GetMethodology(_methodologyID, true);
                    }

                    secTabs.Edition = Settings.ProductEdition;

                    MPMMSplash.SetStatus("Loading content");
                    cvMain.IsTrial = _license.IsTrial;
                    cTree.IsTrial = _license.IsTrial;
                    // The trial suffix is added here and again by reloadMethodology, which
                    // rebuilds the title when the form loads.
                    if (_license.IsTrial)
                        this.Text += _trialText;
                }
                #endregion


                #region Branding
                // Image.FromFile keeps its file locked while the image is in use, so the banner is
                // copied to a separate live file and that copy is loaded, which leaves the
                // original banner file free to be replaced.
                if (Settings.IsBrandingApplied)
                {
                    _isBranded = true;
                    this.pbRightImage.Visible = false;
                    File.Copy(Path.Combine(Settings.MPMMTempFilePath, "MPMMBanner.jpg"), Path.Combine(Settings.MPMMTempFilePath, "MPMMBanner_Live.jpg"), true);
                    topPanel.BackgroundImage = System.Drawing.Image.FromFile(Path.Combine(Settings.MPMMTempFilePath, "MPMMBanner_Live.jpg"), true);
                }

                #endregion

                // The menu check marks start from the saved visibility, matching what
                // scalePageInfo applied above.
                mainMenu.MPMMRelatedTopicsMenuItem.Checked = Settings.IsRelatedDocsVisible;
                mainMenu.MPMMPageSummaryMenuItem.Checked = Settings.IsPageSummaryVisible;
                mainMenu.MPMMBannerMenuItem.Checked = Settings.IsBannerVisible;

                // MenuControllerEx receives the handler that page-linked menu items call; see
                // miMPMMMenu_subMenu_Click.
                MenuControllerEx.Init(this, new QMenuEventHandler(this.miMPMMMenu_subMenu_Click), mainMenu);

                SectionTabsController.Init(this.secTabs);
                MPMMSplash.SetStatus("");
                SetForegroundWindow(Handle);
                // Cleared only when startup succeeds. After this, scalePageInfo may show the
                // banner again.
                _isStartup = false;
            }
            catch (Exception e)
            {
                // Shown to the user after logging, and _abort keeps Main from running the
                // window. The splash screen is closed here and again in finally, so the second
                // close must tolerate an already closed form.
                Trace.WriteLine(e.StackTrace);
                MPMMSplash.CloseForm();
                _abort = true;
                ErrorDisplay.ShowError(e);
            }
            finally
            {
                MPMMSplash.CloseForm();
            }

        }

        #region Respond To Menus
        /// <summary>
        /// Writes every stored image once into a temporary folder. Then, for each document, it
        /// creates a folder named after the document id and copies in the images that document
        /// lists, and finally it deletes the temporary folder. Example: an image used by three
        /// pages is written once and copied three times. A listed name with no stored image makes
        /// File.Copy throw, and that exception reaches the constructor's catch.
        /// </summary>
        private void createFirstRunImages()
        {
            DocumentImageCollection allImages = DocumentImageController.ListAll(true);
            string tempDir = Path.Combine(Settings.UserHtmlResourcesPath, "FirstRunTemp");
            Directory.CreateDirectory(tempDir);
            foreach (DocumentImage img in allImages)
            {
                // File.Create overwrites, so when two stored images share a file name, the last
                // one written is the one every document gets.
                FileStream fStream = File.Create(Path.Combine(tempDir, img.FileName));
                BinaryWriter writer = new BinaryWriter(fStream);
                writer.Write(img.ImageContent);
                writer.Close();
                fStream.Close();
            }
            DocumentBaseCollection allDocs = DocumentController.ListAllDocuments(true);
            foreach (DocumentBase doc in allDocs)
            {
                string id = doc.ID.ToString();
                string docPath = Path.Combine(Settings.UserHtmlResourcesPath, id);
                DirectoryInfo dInfo = new DirectoryInfo(docPath);
                if (!dInfo.Exists)
                    dInfo.Create();
                string[] imageNames = DocumentImageController.ListNamesForDocument(doc);
                foreach (string img in imageNames)
                {
                    string sourcePath = Path.Combine(tempDir, img);
                    string destPath = Path.Combine(docPath, img);
                    File.Copy(sourcePath, destPath, true);
                }
            }
            Directory.Delete(tempDir, true);
        }
        /// <summary>
        /// Sets the methodology id, loads the methodology, stores it as the saved default and puts
        /// its long name in the title, keeping the trial suffix while the licence is a trial.
        /// </summary>
        private void reloadMethodology(int methodologyID)
        {
            _methodologyID = methodologyID;
            _methodology = MethodologyController.GetMethodology(_methodologyID, true);
            
            Settings.DefaultMethodologyID = methodologyID;
            // ProductName replaces the whole title, so the trial suffix has to be appended again
            // afterwards.
            this.Text = this.ProductName + " - " + _methodology.LongName;
            if (_license.IsTrial)
                this.Text += _trialText;
        }

        private Document getDocFromID(int docID)
        {
            return DocumentController.GetDocument(docID);
        }

        /// <summary>
        /// If the page belongs to another methodology that still exists, that methodology is
        /// loaded first; if that methodology is gone, a warning is shown and loading continues.
        /// Fills the related topics, summary and main view, then refreshes the navigation buttons.
        /// The back and forward states come from the page history, not from the tree.
        /// </summary>
        private void loadDoc(Document doc)
        {
            if (doc.MethodologyID != _methodologyID)
            {
                if (MethodologyController.Exists(doc.MethodologyID))
                {
                    this.Cursor = Cursors.WaitCursor;
                    reloadMethodology(doc.MethodologyID);
                    // DoEvents processes pending messages, so the form can repaint with the new
                    // methodology before the page content loads.
                    Application.DoEvents();
                    this.Cursor = Cursors.Default;
                }
                else
                    MessageBox.Show(this, "The selected shortcut refers to a page in a methodology that no longer exists.", "Missing Methodology", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                
            }

            // The views load before _currentlyLoadedDocument is set and the menu is told, so
            // OnDocumentChanged receives the methodology and page that are now on screen.
            relDocs.LoadDocuments(doc);
            cSummary.LoadContent(doc);
            cvMain.LoadContent(doc);
            _currentlyLoadedDocument = doc;
            mainMenu.OnDocumentChanged(_methodology, doc);
            mainBtnBar.PreviousEnabled = cTree.CanGoPrevious;
            mainBtnBar.NextEnabled = cTree.CanGoNext;
            mainBtnBar.BackEnabled = _pCont.CanGoBack;
            mainBtnBar.ForwardEnabled = _pCont.CanGoForward;
        }

        /// <summary>
        /// Loads a page by id. The main menu is disabled for the duration and re-enabled at the
        /// end. A shortcut page is replaced by the page it points to before loadDoc switches to
        /// its methodology. Callers get the replaced document back, not the one for the id they
        /// passed.
        /// </summary>
        private Ixbeto.MPMM.Document bindContent(int id)
        {
            mainMenu.DisableMPMMMenu();

            Ixbeto.MPMM.Document doc = getDocFromID(id);
            // A ShortcutID of -1 means the page is not a shortcut. The target is built with the
            // shortcut's IsFromUserDB flag.
            if (doc.ShortcutID > -1)
                doc = new Document(doc.ShortcutID, doc.IsFromUserDB);
            // The page is recorded in history before loadDoc runs, so the Back and Forward states
            // that loadDoc sets already include it.
            _pCont.SetCurrent(doc);
            loadDoc(doc);

            AddDocumentToRecentFilesList(doc);

            mainBtnBar.NextEnabled = cTree.CanGoNext;
            mainBtnBar.PreviousEnabled = cTree.CanGoPrevious;
            mainMenu.EnableMPMMMenu();
            return doc;
        }

        /// <summary>
        /// Expanding the tree to the page moves the tree's position, so Previous and Next are
        /// recomputed afterwards.
        /// </summary>
        private void bindTree(DocumentBase doc)
        {
            cTree.ExpandToDocument(doc);
            mainBtnBar.NextEnabled = cTree.CanGoNext;
            mainBtnBar.PreviousEnabled = cTree.CanGoPrevious;
        }

        /// <summary>
        /// Blanks the main view and both info panels but leaves the _pCont history unchanged;
        /// cTree_DeletePage removes the page from history separately.
        /// </summary>
        private void unbindDoc()
        {
            cvMain.LoadContent(null);
            relDocs.Clear();
            cSummary.Clear();
            _currentlyLoadedDocument = null;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// When disposing, the components and then the licence are released, and the licence field
        /// is cleared after its disposal.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing) 
            {
                if( components != null )
                    components.Dispose();


                if (_license != null)
                {
                    _license.Dispose();
                    _license = null;
                }
            }

            base.Dispose( disposing );
        }
        #endregion

        #region Code generated by windows forms designer

		/// <summary>
		/// Builds the layout. A top banner and a button-bar panel sit above a bottom holder, which
		/// splMain divides into a tree pane on the left and a content area on the right. The tree
		/// pane wraps the tree in a stack of one-pixel bordered panels. In the content area,
		/// splContent separates the page view from the info holder, which splPageInfo splits
		/// between summary and related topics. Event hookups connect the tree, views, buttons,
		/// splitters and form events to the handlers below. The tree and view start in trial mode
		/// until the constructor applies the licence.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainLayoutEnt));
            this.cTree = new ContentTree();
            this.secTabs = new Ixbeto.MPMM.UI.SectionTabs();
            this.panBlack = new System.Windows.Forms.Panel();
            this.panWhite = new System.Windows.Forms.Panel();
            this.panBrown01 = new System.Windows.Forms.Panel();
            this.panBrown02 = new System.Windows.Forms.Panel();
            this.panBrown03 = new System.Windows.Forms.Panel();
            this.panBrown04 = new System.Windows.Forms.Panel();
            this.panBrown05 = new System.Windows.Forms.Panel();
            this.panBrown06 = new System.Windows.Forms.Panel();
            this.infoContainer1 = new Ixbeto.MPMM.UI.InfoContainer();
            this.tabPageEX1 = new Dotnetrix.Controls.TabPageEX();
            this.pnlMethManager = new System.Windows.Forms.Panel();
            this.pnlBottomHolder = new System.Windows.Forms.Panel();
            this.splMain = new Ixbeto.MPMM.UI.ImageSplitter();
            this.pnlRightHolder = new System.Windows.Forms.Panel();
            this.pnlContentHolder_0_DarkBlue = new System.Windows.Forms.Panel();
            this.pnlContentHolder_0_Turq = new System.Windows.Forms.Panel();
            this.pnlTabMerger = new System.Windows.Forms.Panel();
            this.pnlContentHolder_0_LightBlue = new System.Windows.Forms.Panel();
            this.splContent = new Ixbeto.MPMM.UI.ImageSplitter();
            this.pnlPageHolder = new System.Windows.Forms.Panel();
            this.cvMain = new Ixbeto.MPMM.UI.ContentManagerEx();
            this.pnlPageInfoHolder = new System.Windows.Forms.Panel();
            this.splPageInfo = new System.Windows.Forms.Splitter();
            this.pnlRelDocsHolder = new System.Windows.Forms.Panel();
            this.relDocs = new Ixbeto.MPMM.UI.RelatedContentEmbossedPanel();
            this.pnlSummaryHolder = new System.Windows.Forms.Panel();
            this.cSummary = new Ixbeto.MPMM.UI.PageInfoEmbossedPanel();
            this.pnlTreeBG = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.mainBtnBar = new Ixbeto.MPMM.UI.MPMMButtonBar();
            this.pbBannerClose = new System.Windows.Forms.PictureBox();
            this.topPanel = new System.Windows.Forms.Panel();
            this.pbRightImage = new System.Windows.Forms.PictureBox();
            this.panBlack.SuspendLayout();
            this.panWhite.SuspendLayout();
            this.panBrown01.SuspendLayout();
            this.panBrown02.SuspendLayout();
            this.panBrown03.SuspendLayout();
            this.panBrown04.SuspendLayout();
            this.panBrown05.SuspendLayout();
            this.panBrown06.SuspendLayout();
            this.pnlMethManager.SuspendLayout();
            this.pnlBottomHolder.SuspendLayout();
            this.pnlRightHolder.SuspendLayout();
            this.pnlContentHolder_0_DarkBlue.SuspendLayout();
            this.pnlContentHolder_0_Turq.SuspendLayout();
            this.pnlContentHolder_0_LightBlue.SuspendLayout();
            this.pnlPageHolder.SuspendLayout();
            this.pnlPageInfoHolder.SuspendLayout();
            this.pnlRelDocsHolder.SuspendLayout();
            this.pnlSummaryHolder.SuspendLayout();
            this.panel1.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // cTree
            // 
            this.cTree.AllowDragDrop = true;
            this.cTree.BackColor = System.Drawing.Color.White;
            this.cTree.CurrentSelectedNode = null;
            this.cTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cTree.HideSelection = false;
            this.cTree.IsTrial = true;
            this.cTree.Location = new System.Drawing.Point(1, 1);
            this.cTree.ManageMode = false;
            this.cTree.Name = "cTree";
            this.cTree.PagesEditable = true;
            this.cTree.Size = new System.Drawing.Size(156, 396);
            this.cTree.TabIndex = 12;
            this.cTree.DeletePage += new Ixbeto.MPMM.ContentSelectedEventHandler(this.cTree_DeletePage);
            this.cTree.ContentSelected += new Ixbeto.MPMM.ContentSelectedEventHandler(this.cTree_ContentSelected);
            // 
            // secTabs
            // 
            this.secTabs.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(165)), ((System.Byte)(190)), ((System.Byte)(230)));			this.secTabs.Edition = ((Ixbeto.MPMM.Config.ProductEdition)(-1));
            this.secTabs.Location = new System.Drawing.Point(4, 0);
            this.secTabs.Name = "secTabs";
			this.secTabs.SelectedContentType = ((Ixbeto.MPMM.ContentType)(-1));
            this.secTabs.Size = new System.Drawing.Size(160, 27);
            this.secTabs.TabIndex = 22;
            this.secTabs.TabSelected += new Ixbeto.MPMM.TabSelectedEventHandler(this.tabSelected);
            // 
            // panBlack
            // 
            this.panBlack.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(47)), ((System.Byte)(60)), ((System.Byte)(69)));			this.panBlack.Controls.Add(this.panWhite);
            this.panBlack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBlack.DockPadding.All = 1;
            this.panBlack.Location = new System.Drawing.Point(0, 0);
            this.panBlack.Name = "panBlack";
            this.panBlack.Size = new System.Drawing.Size(168, 427);
            this.panBlack.TabIndex = 14;
            // 
            // panWhite
            // 
            this.panWhite.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(255)), ((System.Byte)(255)));			this.panWhite.Controls.Add(this.panBrown01);
            this.panWhite.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panWhite.DockPadding.Top = 1;
            this.panWhite.Location = new System.Drawing.Point(1, 1);
            this.panWhite.Name = "panWhite";
            this.panWhite.Size = new System.Drawing.Size(166, 425);
            this.panWhite.TabIndex = 1;
            // 
            // panBrown01
            // 
            this.panBrown01.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(190)), ((System.Byte)(186)), ((System.Byte)(177)));			this.panBrown01.Controls.Add(this.panBrown02);
            this.panBrown01.Controls.Add(this.infoContainer1);
            this.panBrown01.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBrown01.DockPadding.Bottom = 1;
            this.panBrown01.DockPadding.Left = 1;
            this.panBrown01.DockPadding.Right = 1;
            this.panBrown01.Location = new System.Drawing.Point(0, 1);
            this.panBrown01.Name = "panBrown01";
            this.panBrown01.Size = new System.Drawing.Size(166, 424);
            this.panBrown01.TabIndex = 0;
            // 
            // panBrown02
            // 
            this.panBrown02.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(138)), ((System.Byte)(128)), ((System.Byte)(118)));			this.panBrown02.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panBrown02.BackgroundImage")));
            this.panBrown02.Controls.Add(this.panBrown03);
            this.panBrown02.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBrown02.DockPadding.Bottom = 1;
            this.panBrown02.DockPadding.Left = 1;
            this.panBrown02.DockPadding.Right = 1;
            this.panBrown02.Location = new System.Drawing.Point(1, 20);
            this.panBrown02.Name = "panBrown02";
            this.panBrown02.Size = new System.Drawing.Size(164, 403);
            this.panBrown02.TabIndex = 1;
            // 
            // panBrown03
            // 
            this.panBrown03.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(193)), ((System.Byte)(187)), ((System.Byte)(189)));			this.panBrown03.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panBrown03.BackgroundImage")));
            this.panBrown03.Controls.Add(this.panBrown04);
            this.panBrown03.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBrown03.DockPadding.Bottom = 1;
            this.panBrown03.DockPadding.Left = 1;
            this.panBrown03.DockPadding.Right = 1;
            this.panBrown03.Location = new System.Drawing.Point(1, 0);
            this.panBrown03.Name = "panBrown03";
            this.panBrown03.Size = new System.Drawing.Size(162, 402);
            this.panBrown03.TabIndex = 0;
            // 
            // panBrown04
            // 
            this.panBrown04.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(249)), ((System.Byte)(245)), ((System.Byte)(246)));			this.panBrown04.Controls.Add(this.panBrown05);
            this.panBrown04.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBrown04.DockPadding.All = 1;
            this.panBrown04.Location = new System.Drawing.Point(1, 0);
            this.panBrown04.Name = "panBrown04";
            this.panBrown04.Size = new System.Drawing.Size(160, 401);
            this.panBrown04.TabIndex = 0;
            // 
            // panBrown05
            // 
            this.panBrown05.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(218)), ((System.Byte)(217)), ((System.Byte)(213)));			this.panBrown05.Controls.Add(this.panBrown06);
            this.panBrown05.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBrown05.DockPadding.Top = 1;
            this.panBrown05.Location = new System.Drawing.Point(1, 1);
            this.panBrown05.Name = "panBrown05";
            this.panBrown05.Size = new System.Drawing.Size(158, 399);
            this.panBrown05.TabIndex = 0;
            // 
            // panBrown06
            // 
            this.panBrown06.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(165)), ((System.Byte)(156)), ((System.Byte)(149)));			this.panBrown06.Controls.Add(this.cTree);
            this.panBrown06.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBrown06.DockPadding.All = 1;
            this.panBrown06.Location = new System.Drawing.Point(0, 1);
            this.panBrown06.Name = "panBrown06";
            this.panBrown06.Size = new System.Drawing.Size(158, 398);
            this.panBrown06.TabIndex = 0;
            // 
            // infoContainer1
            // 
            this.infoContainer1.ContainerBackgroundImage = ((System.Drawing.Image)(resources.GetObject("infoContainer1.ContainerBackgroundImage")));
            this.infoContainer1.Dock = System.Windows.Forms.DockStyle.Top;
            this.infoContainer1.Location = new System.Drawing.Point(1, 0);
            this.infoContainer1.Name = "infoContainer1";
            this.infoContainer1.Size = new System.Drawing.Size(164, 20);
            this.infoContainer1.TabIndex = 0;
            this.infoContainer1.TitleText = "Content";
            // 
            // tabPageEX1
            // 
            this.tabPageEX1.Location = new System.Drawing.Point(4, 25);
            this.tabPageEX1.Name = "tabPageEX1";
            this.tabPageEX1.Size = new System.Drawing.Size(192, 71);
            this.tabPageEX1.TabIndex = 0;
            this.tabPageEX1.Text = "tabPageEX1";
            // 
            // pnlMethManager
            // 
            this.pnlMethManager.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(174)), ((System.Byte)(166)), ((System.Byte)(138)));			this.pnlMethManager.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlMethManager.BackgroundImage")));
            this.pnlMethManager.Controls.Add(this.panBlack);
            this.pnlMethManager.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlMethManager.Location = new System.Drawing.Point(1, 0);
            this.pnlMethManager.Name = "pnlMethManager";
            this.pnlMethManager.Size = new System.Drawing.Size(168, 427);
            this.pnlMethManager.TabIndex = 4;
            // 
            // pnlBottomHolder
            // 
            this.pnlBottomHolder.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBottomHolder.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(90)), ((System.Byte)(114)), ((System.Byte)(174)));			this.pnlBottomHolder.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlBottomHolder.BackgroundImage")));
            this.pnlBottomHolder.Controls.Add(this.splMain);
            this.pnlBottomHolder.Controls.Add(this.pnlRightHolder);
            this.pnlBottomHolder.Controls.Add(this.pnlMethManager);
            this.pnlBottomHolder.DockPadding.Bottom = 2;
            this.pnlBottomHolder.DockPadding.Left = 1;
            this.pnlBottomHolder.DockPadding.Right = 3;
            this.pnlBottomHolder.Location = new System.Drawing.Point(0, 110);
            this.pnlBottomHolder.Name = "pnlBottomHolder";
            this.pnlBottomHolder.Size = new System.Drawing.Size(800, 429);
            this.pnlBottomHolder.TabIndex = 23;
            // 
            // splMain
            // 
            this.splMain.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(93)), ((System.Byte)(115)), ((System.Byte)(165)));			this.splMain.Location = new System.Drawing.Point(169, 0);
            this.splMain.MinExtra = 632;
            this.splMain.MinSize = 168;
            this.splMain.Name = "splMain";
            this.splMain.Size = new System.Drawing.Size(4, 427);
			this.splMain.SplitterImage = ((System.Drawing.Image)(resources.GetObject("splMain.SplitterImage")));
            this.splMain.TabIndex = 5;
            this.splMain.TabStop = false;
            this.splMain.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splMain_SplitterMoved);
            // 
            // pnlRightHolder
            // 
            this.pnlRightHolder.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(165)), ((System.Byte)(190)), ((System.Byte)(230)));			this.pnlRightHolder.Controls.Add(this.secTabs);
            this.pnlRightHolder.Controls.Add(this.pnlContentHolder_0_DarkBlue);
            this.pnlRightHolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRightHolder.Location = new System.Drawing.Point(169, 0);
            this.pnlRightHolder.Name = "pnlRightHolder";
            this.pnlRightHolder.Size = new System.Drawing.Size(628, 427);
            this.pnlRightHolder.TabIndex = 3;
            // 
            // pnlContentHolder_0_DarkBlue
            // 
            this.pnlContentHolder_0_DarkBlue.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlContentHolder_0_DarkBlue.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(13)), ((System.Byte)(55)), ((System.Byte)(129)));			this.pnlContentHolder_0_DarkBlue.Controls.Add(this.pnlContentHolder_0_Turq);
            this.pnlContentHolder_0_DarkBlue.DockPadding.All = 1;
            this.pnlContentHolder_0_DarkBlue.Location = new System.Drawing.Point(4, 26);
            this.pnlContentHolder_0_DarkBlue.Name = "pnlContentHolder_0_DarkBlue";
            this.pnlContentHolder_0_DarkBlue.Size = new System.Drawing.Size(624, 401);
            this.pnlContentHolder_0_DarkBlue.TabIndex = 0;
            // 
            // pnlContentHolder_0_Turq
            // 
            this.pnlContentHolder_0_Turq.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(41)), ((System.Byte)(194)), ((System.Byte)(238)));			this.pnlContentHolder_0_Turq.Controls.Add(this.pnlTabMerger);
            this.pnlContentHolder_0_Turq.Controls.Add(this.pnlContentHolder_0_LightBlue);
            this.pnlContentHolder_0_Turq.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContentHolder_0_Turq.DockPadding.All = 1;
            this.pnlContentHolder_0_Turq.Location = new System.Drawing.Point(1, 1);
            this.pnlContentHolder_0_Turq.Name = "pnlContentHolder_0_Turq";
            this.pnlContentHolder_0_Turq.Size = new System.Drawing.Size(622, 399);
            this.pnlContentHolder_0_Turq.TabIndex = 0;
            // 
            // pnlTabMerger
            // 
            this.pnlTabMerger.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlTabMerger.BackgroundImage")));
            this.pnlTabMerger.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTabMerger.Location = new System.Drawing.Point(1, 1);
            this.pnlTabMerger.Name = "pnlTabMerger";
            this.pnlTabMerger.Size = new System.Drawing.Size(620, 3);
            this.pnlTabMerger.TabIndex = 1;
            // 
            // pnlContentHolder_0_LightBlue
            // 
            this.pnlContentHolder_0_LightBlue.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(144)), ((System.Byte)(255)));			this.pnlContentHolder_0_LightBlue.Controls.Add(this.splContent);
            this.pnlContentHolder_0_LightBlue.Controls.Add(this.pnlPageHolder);
            this.pnlContentHolder_0_LightBlue.Controls.Add(this.pnlPageInfoHolder);
            this.pnlContentHolder_0_LightBlue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContentHolder_0_LightBlue.DockPadding.All = 2;
            this.pnlContentHolder_0_LightBlue.Location = new System.Drawing.Point(1, 1);
            this.pnlContentHolder_0_LightBlue.Name = "pnlContentHolder_0_LightBlue";
            this.pnlContentHolder_0_LightBlue.Size = new System.Drawing.Size(620, 397);
            this.pnlContentHolder_0_LightBlue.TabIndex = 0;
            // 
            // splContent
            // 
            this.splContent.Dock = System.Windows.Forms.DockStyle.Right;
            this.splContent.Location = new System.Drawing.Point(470, 2);
            this.splContent.MinExtra = 145;
            this.splContent.MinSize = 155;
            this.splContent.Name = "splContent";
            this.splContent.Size = new System.Drawing.Size(3, 393);
			this.splContent.SplitterImage = ((System.Drawing.Image)(resources.GetObject("splContent.SplitterImage")));
            this.splContent.TabIndex = 7;
            this.splContent.TabStop = false;
            // 
            // pnlPageHolder
            // 
            this.pnlPageHolder.BackColor = System.Drawing.SystemColors.Control;
            this.pnlPageHolder.Controls.Add(this.cvMain);
            this.pnlPageHolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPageHolder.Location = new System.Drawing.Point(2, 2);
            this.pnlPageHolder.Name = "pnlPageHolder";
            this.pnlPageHolder.Size = new System.Drawing.Size(471, 393);
            this.pnlPageHolder.TabIndex = 6;
            // 
            // cvMain
            // 
            this.cvMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cvMain.AutoScroll = true;
            this.cvMain.IsTrial = true;
            this.cvMain.Location = new System.Drawing.Point(0, 0);
            this.cvMain.Name = "cvMain";
            this.cvMain.Size = new System.Drawing.Size(469, 393);
            this.cvMain.TabIndex = 0;
            this.cvMain.DocumentChanged += new Ixbeto.MPMM.DocumentChangedEventHandler(this.cvMain_DocumentChanged);
            this.cvMain.ContentSelected += new Ixbeto.MPMM.ContentSelectedEventHandler(this.cvMain_ContentSelected_1);
            this.cvMain.OpenInNewTabSelected += new Ixbeto.MPMM.UI.OpenNewTabEventHandler(this.cvMain_OpenInNewTabSelected);
            // 
            // pnlPageInfoHolder
            // 
            this.pnlPageInfoHolder.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(40)), ((System.Byte)(63)), ((System.Byte)(133)));			this.pnlPageInfoHolder.Controls.Add(this.splPageInfo);
            this.pnlPageInfoHolder.Controls.Add(this.pnlRelDocsHolder);
            this.pnlPageInfoHolder.Controls.Add(this.pnlSummaryHolder);
            this.pnlPageInfoHolder.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlPageInfoHolder.DockPadding.All = 1;
            this.pnlPageInfoHolder.Location = new System.Drawing.Point(473, 2);
            this.pnlPageInfoHolder.Name = "pnlPageInfoHolder";
            this.pnlPageInfoHolder.Size = new System.Drawing.Size(145, 393);
            this.pnlPageInfoHolder.TabIndex = 2;
            // 
            // splPageInfo
            // 
            this.splPageInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.splPageInfo.Location = new System.Drawing.Point(1, 177);
            this.splPageInfo.Name = "splPageInfo";
            this.splPageInfo.Size = new System.Drawing.Size(143, 2);
            this.splPageInfo.TabIndex = 2;
            this.splPageInfo.TabStop = false;
            this.splPageInfo.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splPageInfo_SplitterMoved);
            // 
            // pnlRelDocsHolder
            // 
            this.pnlRelDocsHolder.Controls.Add(this.relDocs);
            this.pnlRelDocsHolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRelDocsHolder.Location = new System.Drawing.Point(1, 177);
            this.pnlRelDocsHolder.Name = "pnlRelDocsHolder";
            this.pnlRelDocsHolder.Size = new System.Drawing.Size(143, 215);
            this.pnlRelDocsHolder.TabIndex = 1;
            // 
            // relDocs
            // 
            this.relDocs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.relDocs.Location = new System.Drawing.Point(0, 0);
            this.relDocs.Name = "relDocs";
            this.relDocs.Size = new System.Drawing.Size(143, 215);
            this.relDocs.TabIndex = 0;
            this.relDocs.Close += new System.EventHandler(this.relDocs_Close);
            this.relDocs.ContentSelected += new Ixbeto.MPMM.ContentSelectedEventHandler(this.relDocs_ContentSelected);
            // 
            // pnlSummaryHolder
            // 
            this.pnlSummaryHolder.Controls.Add(this.cSummary);
            this.pnlSummaryHolder.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSummaryHolder.Location = new System.Drawing.Point(1, 1);
            this.pnlSummaryHolder.Name = "pnlSummaryHolder";
            this.pnlSummaryHolder.Size = new System.Drawing.Size(143, 176);
            this.pnlSummaryHolder.TabIndex = 0;
            // 
            // cSummary
            // 
            this.cSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cSummary.Location = new System.Drawing.Point(0, 0);
            this.cSummary.Name = "cSummary";
            this.cSummary.Size = new System.Drawing.Size(143, 176);
            this.cSummary.TabIndex = 0;
            this.cSummary.Close += new System.EventHandler(this.cSummary_Close);
            // 
            // pnlTreeBG
            // 
            this.pnlTreeBG.Location = new System.Drawing.Point(0, 0);
            this.pnlTreeBG.Name = "pnlTreeBG";
            this.pnlTreeBG.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(165)), ((System.Byte)(190)), ((System.Byte)(230)));			this.panel1.Controls.Add(this.mainBtnBar);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 48);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(800, 58);
            this.panel1.TabIndex = 26;
            // 
            // mainBtnBar
            // 
            this.mainBtnBar.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(243)), ((System.Byte)(243)), ((System.Byte)(241)));			this.mainBtnBar.BackEnabled = true;
            this.mainBtnBar.CreateEnabled = true;
            this.mainBtnBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainBtnBar.EditEnabled = true;
            this.mainBtnBar.ExportEnabled = true;
            this.mainBtnBar.ForwardEnabled = true;
            this.mainBtnBar.HomeEnabled = true;
            this.mainBtnBar.ImportEnabled = true;
            this.mainBtnBar.Location = new System.Drawing.Point(0, 0);
            this.mainBtnBar.Name = "mainBtnBar";
            this.mainBtnBar.NextEnabled = true;
            this.mainBtnBar.PreviousEnabled = true;
            this.mainBtnBar.PrintEnabled = true;
            this.mainBtnBar.SettingsEnabled = true;
            this.mainBtnBar.Size = new System.Drawing.Size(800, 58);
            this.mainBtnBar.TabIndex = 0;
            this.mainBtnBar.Create += new System.EventHandler(this.mainBtnBar_Create);
            this.mainBtnBar.Previous += new System.EventHandler(this.mainBtnBar_Previous);
            this.mainBtnBar.Settings += new System.EventHandler(this.mainBtnBar_Settings);
            this.mainBtnBar.Next += new System.EventHandler(this.mainBtnBar_Next);
            this.mainBtnBar.Home += new System.EventHandler(this.mainBtnBar_Home);
            this.mainBtnBar.Import += new System.EventHandler(this.mainBtnBar_Import);
            this.mainBtnBar.Export += new System.EventHandler(this.mainBtnBar_Export);
            this.mainBtnBar.Print += new System.EventHandler(this.mainBtnBar_Print);
            this.mainBtnBar.Back += new System.EventHandler(this.mainBtnBar_Back);
            this.mainBtnBar.Forward += new System.EventHandler(this.mainBtnBar_Forward);
            this.mainBtnBar.Edit += new System.EventHandler(this.mainBtnBar_Edit);
            // 
            // pbBannerClose
            // 
            this.pbBannerClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbBannerClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbBannerClose.Image = ((System.Drawing.Image)(resources.GetObject("pbBannerClose.Image")));
            this.pbBannerClose.Location = new System.Drawing.Point(785, 2);
            this.pbBannerClose.Name = "pbBannerClose";
            this.pbBannerClose.Size = new System.Drawing.Size(13, 13);
            this.pbBannerClose.TabIndex = 33;
            this.pbBannerClose.TabStop = false;
            this.pbBannerClose.Click += new System.EventHandler(this.pbBannerClose_Click);
            // 
            // topPanel
            // 
            this.topPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("topPanel.BackgroundImage")));
            this.topPanel.Controls.Add(this.pbRightImage);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(800, 48);
            this.topPanel.TabIndex = 34;
            // 
            // pbRightImage
            // 
            this.pbRightImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbRightImage.BackColor = System.Drawing.Color.Transparent;
            this.pbRightImage.Image = ((System.Drawing.Image)(resources.GetObject("pbRightImage.Image")));
            this.pbRightImage.Location = new System.Drawing.Point(632, 0);
            this.pbRightImage.Name = "pbRightImage";
            this.pbRightImage.Size = new System.Drawing.Size(163, 48);
            this.pbRightImage.TabIndex = 0;
            this.pbRightImage.TabStop = false;
            // 
            // MainLayoutEnt
            // 
            this.AutoScale = false;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(165)), ((System.Byte)(190)), ((System.Byte)(230)));			this.ClientSize = new System.Drawing.Size(800, 539);
            this.Controls.Add(this.pbBannerClose);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlBottomHolder);
            this.Controls.Add(this.topPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(10, 10);
            this.MinimumSize = new System.Drawing.Size(808, 566);
            this.Name = "MainLayoutEnt";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MPMM Enterprise";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Resize += new System.EventHandler(this.MainLayout_Resize);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainLayout_Closing);
            this.Load += new System.EventHandler(this.MainLayout_Load);
            this.panBlack.ResumeLayout(false);
            this.panWhite.ResumeLayout(false);
            this.panBrown01.ResumeLayout(false);
            this.panBrown02.ResumeLayout(false);
            this.panBrown03.ResumeLayout(false);
            this.panBrown04.ResumeLayout(false);
            this.panBrown05.ResumeLayout(false);
            this.panBrown06.ResumeLayout(false);
            this.pnlMethManager.ResumeLayout(false);
            this.pnlBottomHolder.ResumeLayout(false);
            this.pnlRightHolder.ResumeLayout(false);
            this.pnlContentHolder_0_DarkBlue.ResumeLayout(false);
            this.pnlContentHolder_0_Turq.ResumeLayout(false);
            this.pnlContentHolder_0_LightBlue.ResumeLayout(false);
            this.pnlPageHolder.ResumeLayout(false);
            this.pnlPageInfoHolder.ResumeLayout(false);
            this.pnlRelDocsHolder.ResumeLayout(false);
            this.pnlSummaryHolder.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            this.ResumeLayout(false);
		}
        #endregion

 
        /// <summary>
        /// Creates the main menu after InitializeComponent, because its constructor takes
        /// mainBtnBar. It subscribes each menu command to a handler in this form, locks the toolbar
        /// against closing, moving, floating and customising, and gives every menu background one
        /// flat colour under each theme name. The menu is added to the form and then to panel1,
        /// which moves it there beside the button bar.
        /// </summary>
        private void SetupMenus()
        {
            mainMenu = new MPMMMainMenuEx(this, mainBtnBar, Ixbeto.MPMM.Config.ProductEdition.Enterprise);
            ((System.ComponentModel.ISupportInitialize)(this.mainMenu)).BeginInit();
            this.SuspendLayout();

            this.mainMenu.Location = new System.Drawing.Point(0, 0);
            this.mainMenu.Name = "mainMenu";
            this.mainMenu.PersistGuid = new System.Guid("a606c911-adf0-447b-b08e-aad605c98c48");
            this.mainMenu.Size = new System.Drawing.Size(292, 20);
            this.mainMenu.TabIndex = 0;
            this.mainMenu.Text = "mainMenu";

            this.Controls.Add(this.mainMenu);

            ((System.ComponentModel.ISupportInitialize)(this.mainMenu)).EndInit();

            this.ResumeLayout(false);

            this.mainMenu.miNewClick += new QMenuEventHandler(miNew_Click);
            this.mainMenu.miOpenClick += new QMenuEventHandler(miOpen_Click);
            this.mainMenu.miSaveClick += new QMenuEventHandler(miSave_Click);
            this.mainMenu.miSaveAsClick += new QMenuEventHandler(miSaveAs_Click);
            this.mainMenu.miPrintClick += new QMenuEventHandler(miPrint_Click);
            this.mainMenu.miPageSetupClick += new QMenuEventHandler(miPageSetup_Click);
            this.mainMenu.miExitClick += new QMenuEventHandler(miExit_Click);            
            this.mainMenu.miEditClick += new QMenuEventHandler(miEdit_Click);
            this.mainMenu.miCopyClick += new QMenuEventHandler(miCopy_Click);
            this.mainMenu.miPasteClick += new QMenuEventHandler(miPaste_Click);
            this.mainMenu.miRenameClick += new QMenuEventHandler(miRename_Click);
            this.mainMenu.miDuplicateClick += new QMenuEventHandler(miDuplicate_Click);
            this.mainMenu.miDeleteClick += new QMenuEventHandler(miDelete_Click);
            this.mainMenu.miSearchClick += new QMenuEventHandler(miSearch_Click);
            this.mainMenu.miBannerClick += new QMenuEventHandler(miBanner_Click);
            this.mainMenu.miPageSummaryClick += new QMenuEventHandler(miPageSummary_Click);
            this.mainMenu.miRelatedTopicsClick += new QMenuEventHandler(miRelatedTopics_Click);
            this.mainMenu.miAddToFavouritesClick += new QMenuEventHandler(miAddToFavourites_Click);

            this.mainMenu.miOrganizeFavouritesClick += new QMenuEventHandler(miOrganizeFavourites_Click);

            this.mainMenu.miImportClick += new QMenuEventHandler(miImport_Click);
            this.mainMenu.miExportClick += new QMenuEventHandler(miExport_Click);
            this.mainMenu.miDocIndexClick += new QMenuEventHandler(miDocIndex_Click);
            this.mainMenu.miOptionsClick += new QMenuEventHandler(miOptions_Click);
            this.mainMenu.miGoToHelpClick += new QMenuEventHandler(miGoToHelp_Click);
            this.mainMenu.miTutorialClick += new QMenuEventHandler(miTutorial_Click);
            this.mainMenu.miAboutClick += new QMenuEventHandler(miAbout_Click);

            this.mainMenu.Configuration.CanClose = false;
            this.mainMenu.Configuration.CanCustomize = false;
            this.mainMenu.Configuration.CanFloat = false;
            this.mainMenu.Configuration.CanMove = false;
            this.mainMenu.Configuration.ShowCustomizeBar = false;
            this.mainMenu.Configuration.RoundedBevelCornerSize = 0;
            this.mainMenu.Appearance.BorderWidth = 0;
            this.mainMenu.Configuration.ToolBarStyle = QToolBarStyle.BevelGroup;
            this.mainMenu.ChildMenuConfiguration.IconsVisible = false;
            this.mainMenu.Configuration.ItemMargin = new QMargin(1, 1, 1, 1);
            this.mainMenu.Configuration.ItemPadding = new QPadding(1, 1, 1, 1);
            this.mainMenu.Configuration.ItemsSpacing = new QSpacing(1, 1);
            this.mainMenu.ChildMenuConfiguration.ItemPadding = new QPadding(1, 1, 1, 1);
            // With theme inheritance off, the menu uses the per-theme colours set below.
            this.mainMenu.ColorScheme.InheritCurrentThemeFromGlobal = false;


            // Each background is given the same colour under every theme name, so the menu looks
            // the same whichever theme is active.
            this.mainMenu.ColorScheme.MainMenuBackground1.SetColor("Default", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MainMenuBackground1.SetColor("LunaBlue", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MainMenuBackground1.SetColor("LunaOlive", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MainMenuBackground1.SetColor("LunaSilver", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MainMenuBackground2.SetColor("Default", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MainMenuBackground2.SetColor("LunaBlue", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MainMenuBackground2.SetColor("LunaOlive", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MainMenuBackground2.SetColor("LunaSilver", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MainMenuBevel1.SetColor("LunaBlue", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MainMenuBevel1.SetColor("LunaOlive", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MainMenuBevel1.SetColor("LunaSilver", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MenuBackground1.SetColor("Default", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MenuBackground1.SetColor("LunaBlue", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MenuBackground1.SetColor("LunaOlive", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MenuBackground1.SetColor("LunaSilver", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MenuBackground2.SetColor("Default", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MenuBackground2.SetColor("LunaBlue", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MenuBackground2.SetColor("LunaOlive", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MenuBackground2.SetColor("LunaSilver", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.BevelAppearance.BackgroundStyle = Qios.DevSuite.Components.QColorStyle.Solid;
            this.mainMenu.ColorScheme.MainMenuBackground1.SetColor("LunaBlue", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MainMenuBackground2.SetColor("LunaBlue", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MainMenuBevel1.SetColor("LunaBlue", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MainMenuBevel1.SetColor("LunaOlive", Color.FromArgb(243, 243, 241), false);
            this.mainMenu.ColorScheme.MainMenuBevel1.SetColor("LunaSilver", Color.FromArgb(243, 243, 241), false);

            panel1.Controls.Add(this.mainMenu);
            
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        /// <summary>
        /// Returning before base.OnLoad means the Load event, and so MainLayout_Load, never fires
        /// when startup failed or there is no licence.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (_license == null || _abort == true)
            {
                Application.Exit();
                return;
            }

            base.OnLoad(e);
        }


        /// <summary>
        /// Registers the UI-thread exception handler before the form exists, then builds the form,
        /// which runs the whole startup, and starts the message loop only if startup did not abort.
        /// An ObjectDisposedException from Run is ignored.
        /// </summary>
        [STAThread]
        static void Main() 
        {
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

            MainLayoutEnt ent = new MainLayoutEnt();
            
            if (_abort == false)
            {
                try
                {
                    Application.Run(ent);
                }
                catch (ObjectDisposedException)
                { }
            }

        }

        /// <summary>
        /// Handles exceptions that escape UI event handlers. A missing page gets a short
        /// information message and any other error gets the generic error display; in both cases
        /// the application keeps running.
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            if (e.Exception is DocumentNotFoundException)
            {
                MessageBox.Show("The MPMM page you are looking for cannot be found - it may have been deleted.", "MPMM", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            ErrorDisplay.ShowError(e.Exception, "MPMM has experienced an unexpected error.");
        }

        #region DocManager Events

        #region MenuControllerEx Events


        /// <summary>
        /// Runs after OnLoad's checks pass. When Office editors are enabled, it warns if
        /// Utilities.IsMSWordInstalled reports false. It then rebuilds the title from the
        /// methodology, fills the tree while its drawing is locked, and moves the tree and current
        /// tab to any page the view already holds. For a trial, it expands the trial nodes, widens
        /// the tree pane to 220 pixels and opens the trial information window. Any exception shows
        /// the error and exits.
        /// </summary>
        private void MainLayout_Load(object sender, EventArgs e)
        {
            if (Settings.UseOfficeEditors)
            {
                // isMissing collects failed checks so that one message lists them all.
                bool isMissing = false;
                string msg = string.Format("The following Microsoft Office products could not be found:{0}{0}", Environment.NewLine);
                if (!Ixbeto.MPMM.Utilities.IsMSWordInstalled())
                {
                    isMissing = true;
                    msg += string.Format("Microsoft Word{0}", Environment.NewLine);
                }
                if (isMissing)
                {
                    msg += string.Format("{0}This will affect some of the functionality of MPMM, contact MPMM support for more information.", Environment.NewLine);
                    MessageBox.Show(msg, "Missing MS Office Products", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            try
            {
                if (_license == null)
                {
                    Application.Exit();
                }
                reloadMethodology(_methodologyID);
                LockWindowUpdate(cTree.Handle);
                cTree.LoadUpInitialNodes();  //load up main nodes
                if (cvMain.LoadedDoc != null)
                {
                    bindTree(cvMain.LoadedDoc);
                    SectionTabsController.UpdateCurrentTab(cvMain.LoadedDoc.Name, cvMain.LoadedDoc.ID);
                }
                if (_license.IsTrial)
                {
                    cTree.ExpandNodesForTrial(Settings.DefaultMethodologyID);
                    this.pnlMethManager.Width = 220;
                }
                LockWindowUpdate(IntPtr.Zero);

                if (_license.IsTrial)
                {
                    // The trial page is looked for first in the user's own methodology and then in
                    // the system one. If neither has it, the introduction menu item is hidden.
                    DocumentBase doc = DocumentController.GetDocumentByMethodology("Free Trial.htm", Settings.MyMPMM_MethodologyID, true);
                    if (doc == null)
                        doc = DocumentController.GetDocumentByMethodology("Free Trial.htm", Settings.SystemMethodologyID, true);
                    if (doc != null)
                    {
                        Document dbDoc = DocumentController.GetDocument(doc.ID);
                        MPMMTrialInfo trialInfo = new MPMMTrialInfo(dbDoc);
                        trialInfo.Show();
                    }
                    else
                        MenuControllerEx.HideIntroductionMenuItem();
                }
            }
            catch (System.Exception ex)
            {
                ErrorDisplay.ShowError(ex);
                Application.Exit();
            }
            BringToFront();
            Activate();
        }

        /// <summary>
        /// Runs the content controller's change check first, then stores layout for the next start.
        /// Bounds are saved only for a normal window. Example: a window closed maximised saves -1
        /// for all four values, so the next start skips the bounds branch and stays maximised.
        /// Panel sizes, the splitter ratio and panel visibility are always saved, and then each
        /// controller runs its own shutdown tasks.
        /// </summary>
        private void MainLayout_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ContentController.CheckCurrentDocumentForChanges();
            //setting the size properties here as an non-maximised window - this means we'll know the settings to use next time the program runs
            if (WindowState != FormWindowState.Maximized && WindowState != FormWindowState.Minimized)
            {
                Ixbeto.MPMM.Config.Settings.AppHeight = this.Height;
                Ixbeto.MPMM.Config.Settings.AppWidth = this.Width;
                Ixbeto.MPMM.Config.Settings.AppX = this.Location.X;
                Ixbeto.MPMM.Config.Settings.AppY = this.Location.Y;
            }
            else //these are meant to default values
            {
                Ixbeto.MPMM.Config.Settings.AppHeight = -1;
                Ixbeto.MPMM.Config.Settings.AppWidth = -1;
                Ixbeto.MPMM.Config.Settings.AppX = -1;
                Ixbeto.MPMM.Config.Settings.AppY = -1;
            }
            Ixbeto.MPMM.Config.Settings.MethodologyManagerPanelWidth = pnlMethManager.Width;
            Ixbeto.MPMM.Config.Settings.PageInfoPanelWidth = pnlPageInfoHolder.Width;
            Ixbeto.MPMM.Config.Settings.PageInfoPanelHeight = pnlPageInfoHolder.Height;
            Ixbeto.MPMM.Config.Settings.PageInfoSplitterRatio = _pageInfoRatio;

            Ixbeto.MPMM.Config.Settings.IsBannerVisible = topPanel.Visible;
            Ixbeto.MPMM.Config.Settings.IsRelatedDocsVisible = pnlRelDocsHolder.Visible;
            Ixbeto.MPMM.Config.Settings.IsPageSummaryVisible = pnlSummaryHolder.Visible;
            
            SectionTabsController.DoCloseDownTasks();
            MenuControllerEx.DoCloseDownTasks();
            ContentController.DoCloseDownTasks();
        }


        /// <summary>
        /// bindTree receives the tree's own content rather than the document bindContent returns,
        /// so for a shortcut the tree stays on the shortcut node. The other selection handlers pass
        /// the returned target instead.
        /// </summary>
        private void cTree_ContentSelected(ContentSelectedEventArgs e)
        {
            bindContent(e.Content.ID);
            bindTree(e.Content);
        }

        private void doCreatePage()
        {
            cTree.DoCreatePage();
        }

        /// <summary>
        /// If the deleted page is on screen, the views are cleared first so nothing shows a removed
        /// page. It is then removed from the back and forward history. When the page on screen was
        /// deleted, or the tree is empty, the menu and buttons are reset to the no-document state.
        /// </summary>
        private void cTree_DeletePage(ContentSelectedEventArgs e)
        {
            DocumentBase doc = e.Content;
            bool currentlyLoadedOne = false;
            // The deleted page is compared with the history's current page rather than with
            // _currentlyLoadedDocument.
            if (_pCont.CurrentDocument != null)
                currentlyLoadedOne = (_pCont.CurrentDocument.ID == doc.ID);
            if (currentlyLoadedOne)
            {
                unbindDoc();
            }
            _pCont.RemoveDocument(doc);
            if (currentlyLoadedOne || cTree.IsTreeEmpty)
            {
                _currentlyLoadedDocument = null;
                mainMenu.OnDocumentChanged(_methodology, _currentlyLoadedDocument);
            }
        }


        /// <summary>
        /// Needs a loaded page, because it reads the id of _currentlyLoadedDocument.
        /// </summary>
        private void doEditPage()
        {
            ContentController.DoEdit(_currentlyLoadedDocument.ID);
        }
        #endregion

        #region MainBtnBar events

        /// <summary>
        /// Moves the history pointer first, then expands the tree and calls loadDoc directly.
        /// Skipping bindContent means history is not pushed again and the recent-pages list is not
        /// updated.
        /// </summary>
        private void mainBtnBar_Back(object sender, System.EventArgs e)
        {
            if (_pCont.CanGoBack)
            {
                Document doc = _pCont.Back();
                cTree.ExpandToDocument(doc);
                loadDoc(doc);

            }
        }

        /// <summary>
        /// Mirrors mainBtnBar_Back: history moves forward, and the page loads without a new history
        /// entry.
        /// </summary>
        private void mainBtnBar_Forward(object sender, System.EventArgs e)
        {
            if (_pCont.CanGoForward)
            {
                Document doc = _pCont.Forward();
                cTree.ExpandToDocument(doc);
                loadDoc(doc);
            }
        }

        /// <summary>
        /// Only moves the tree's position; nothing here loads a page directly.
        /// </summary>
        private void mainBtnBar_Next(object sender, System.EventArgs e)
        {
            cTree.NextPage();
        }

        private void mainBtnBar_Previous(object sender, System.EventArgs e)
        {
            cTree.PreviousPage();
        }
        #endregion

        #region ContentView Events

        /// <summary>
        /// Loads a page linked from the main view and moves the tree to the page actually loaded,
        /// which for a shortcut is its target.
        /// </summary>
        private void cvMain_ContentSelected_1(ContentSelectedEventArgs e)
        {
            Document doc = bindContent(e.Content.ID);
            bindTree(doc);
        }

        /// <summary>
        /// The page is fetched only for its name and id. The tab holds the id, and tabSelected
        /// loads the page when that tab is picked.
        /// </summary>
        private void cvMain_OpenInNewTabSelected(OpenNewTabEventArgs e)
        {
            Document doc = DocumentController.GetDocument(e.DocumentID);
            Ixbeto.MPMM.UI.SectionTabsController.AddTab(doc.Name, doc.ID, e.OpenInForeground);
        }

        private void cvMain_ContentSelected(ContentSelectedEventArgs e)
        {
            Document doc = bindContent(e.Content.ID);
            bindTree(doc);
        }
        #endregion

        #region RelatedContent events
        /// <summary>
        /// Same pattern as the main-view link: the tree follows the loaded page, so it follows a
        /// shortcut's target.
        /// </summary>
        private void relDocs_ContentSelected(ContentSelectedEventArgs e)
        {
            Document doc = bindContent(e.Content.ID);
            bindTree(doc);
        }
        #endregion

        #region SectionTabs Events

        /// <summary>
        /// A DocumentID of -999 loads blank content, with no history entry or tree move. A TabID of
        /// -1 leaves the current tab marker unchanged. For a real page, DoEvents lets the view
        /// repaint before the tree expands.
        /// </summary>
        private void tabSelected(TabSelectedEventArgs e)
        {
            if (e.DocumentID == -999)
                cvMain.LoadBlankContent();
            else
            {
                Document doc = bindContent(e.DocumentID);
                Application.DoEvents();
                bindTree(doc);
                mainMenu.OnDocumentChanged(_methodology, doc);
            }
            if (e.TabID != -1)
                secTabs.SetCurrentTab(e.TabID);

        }
        #endregion
        #region Other events

        #region DocIndex events

        private void docIndex_ContentSelected(ContentSelectedEventArgs e)
        {
            Document doc = bindContent(e.Content.ID);
            bindTree(doc);
        }
        #endregion

        /// <summary>
        /// Nothing is adjusted while the window is minimised. If the main view is narrower than
        /// splContent.MinExtra, the info holder is set to the right holder's width minus that
        /// value. Example: a 628 pixel right holder gives 483. If the content panel is narrower
        /// than splMain.MinExtra, the main split moves to the form width minus it. Example: a 900
        /// pixel form puts the split at 268. The tabs are then refitted to the new width.
        /// </summary>
        private void MainLayout_Resize(object sender, System.EventArgs e)
        {
            if (WindowState != FormWindowState.Minimized)
            {
                scalePageInfo();

                if (cvMain.Width < splContent.MinExtra)
                {
                    pnlPageInfoHolder.Width = pnlRightHolder.Width - splContent.MinExtra;
                }
                if (pnlContentHolder_0_DarkBlue.Width < splMain.MinExtra)
                {
                    splMain.SplitPosition = Width - splMain.MinExtra;
                }
                secTabs.ReloadTabs();
            }
        }

        /// <summary>
        /// Applies the banner, summary and related-topics settings and divides the info holder
        /// between the two panels. With both visible, the summary gets Height times ratio, raised
        /// to splPageInfo.MinSize if smaller and lowered so the rest stays above MinExtra. Example:
        /// a height of 393 with ratio 0.5 gives 196.5, which Convert.ToInt32 rounds to even as 196.
        /// With one panel visible, that panel fills the holder.
        /// </summary>
        private void scalePageInfo()
        {
            // Only a holder that has its window is locked: asking for the handle here, in the
            // constructor, makes the window early, and under Mono a window made before the form
            // shows and hidden then stays blank when it is shown again.
            if (pnlPageInfoHolder.IsHandleCreated)
                LockWindowUpdate(pnlPageInfoHolder.Handle);
            // Hiding runs whenever the setting is off; repeated hides shift nothing because
            // topPanel.Height is already 0. Showing runs only after startup and only while the
            // panel is hidden, so the 48 pixel shift in doShowTopBanner is never applied twice.
            if (!Settings.IsBannerVisible)
                doHideTopBanner();
            else if (!_isStartup && Settings.IsBannerVisible && !topPanel.Visible)
                doShowTopBanner();


            pnlRelDocsHolder.Visible = Settings.IsRelatedDocsVisible;
            pnlSummaryHolder.Visible = Settings.IsPageSummaryVisible;
            if (!Settings.IsRelatedDocsVisible && !Settings.IsPageSummaryVisible)
            {
                pnlPageInfoHolder.Visible = false;
            }
            else
            {
                pnlPageInfoHolder.Visible = true;
            }
            // A holder width of 0 leaves the panel heights as they are.
            if (pnlPageInfoHolder.Width != 0)
            {
                if (Settings.IsPageSummaryVisible && Settings.IsRelatedDocsVisible)
                {
                    int splitterPoint = System.Convert.ToInt32(pnlPageInfoHolder.Height * _pageInfoRatio);
                    if (splitterPoint < splPageInfo.MinSize)
                        splitterPoint = splPageInfo.MinSize;
                    if ((pnlPageInfoHolder.Height - splitterPoint) <= splPageInfo.MinExtra)
                        splitterPoint = pnlPageInfoHolder.Height - splPageInfo.MinExtra;
                    if (Settings.IsPageSummaryVisible)
                    {
                        pnlSummaryHolder.Size = new Size(pnlPageInfoHolder.Size.Width, splitterPoint);
                    }
                }
                else if (Settings.IsPageSummaryVisible)
                {
                    pnlSummaryHolder.Visible = true;
                    pnlSummaryHolder.Height = pnlPageInfoHolder.Height;
                }
                else
                {
                    // Also reached when both panels are off. The holder is hidden then, so the
                    // zero summary height only matters once related topics are shown again.
                    pnlRelDocsHolder.Visible = true;
                    pnlSummaryHolder.Height = 0;
                }
            }
            LockWindowUpdate(System.IntPtr.Zero);
        }

        /// <summary>
        /// Stores the summary's share of the holder after a drag. Example: 150 of 400 pixels gives
        /// 0.375, which scalePageInfo reapplies on resize and which is saved on close.
        /// </summary>
        private void splPageInfo_SplitterMoved(System.Object sender, System.Windows.Forms.SplitterEventArgs e)
        {
            _pageInfoRatio =
            System.Convert.ToDouble(pnlSummaryHolder.Height) / System.Convert.ToDouble(pnlPageInfoHolder.Height);
        }
        #endregion

        #region Trial Registration

        /// <summary>
        /// Switches the running window from trial to full mode without a restart. Data sources are
        /// reset, the licence is replaced, trial flags are cleared on the view, menu and tree, the
        /// title suffix is removed and methodology nodes are cleared. If the current page still
        /// exists, it reloads from a fresh Document; otherwise the methodology reloads, which
        /// rebuilds the title.
        /// </summary>
        private void ss_RegistrationSuccessful(object sender, RegistrationEventArgs e)
        {
            MethodologyController.ResetDatasources();
            _license = e.License;
            this.Text = this.Text.Replace(_trialText, "");
            cvMain.IsTrial = false;
            mainMenu.IsTrial = false;
            cTree.IsTrial = false;
            Ixbeto.MPMM.UI.NodeController.Clear(ContentType.Methodology);
            if (_pCont.CurrentDocument != null && DocumentController.DocumentExists(_pCont.CurrentDocument.ID, true))
            {
                Document doc = new Document(_pCont.CurrentDocument.ID, _pCont.CurrentDocument.IsFromUserDB);
                loadDoc(doc);
            }
            else
                reloadMethodology(_methodologyID);
        }

        #endregion

        #endregion

        #region miPrint and miExport
        private void mainBtnBar_Print(object sender, System.EventArgs e)
        {
            doPrint();
        }

        /// <summary>
        /// Export and import act on the tree, so both the menu and the button bar route through
        /// these helpers.
        /// </summary>
        private void doExport()
        {
            cTree.DoExportPage();
        }
        #endregion

        private void miExport_Click(object sender, QMenuEventArgs e)
        {
            doExport();
        }

        private void mainBtnBar_Export(object sender, System.EventArgs e)
        {
            doExport();
        }

        private void doImport()
        {
            cTree.DoImportPage();
        }

        private void miImport_Click(object sender, QMenuEventArgs e)
        {
            doImport();
        }

        private void mainBtnBar_Import(object sender, System.EventArgs e)
        {
            doImport();
        }

        #region other

        #region mainBtnBar events

        private void mainBtnBar_Settings(object sender, System.EventArgs e)
        {
            doShowSettings(false);
        }

        private void mainBtnBar_Edit(object sender, System.EventArgs e)
        {
            doEditPage();
        }


        private void mainBtnBar_Create(object sender, System.EventArgs e)
        {
            doCreatePage();
        }

        /// <summary>
        /// Does nothing if the home page no longer exists. The tree then follows cvMain.LoadedDoc,
        /// the page the view reports after loading.
        /// </summary>
        private void mainBtnBar_Home(object sender, System.EventArgs e)
        {
            if (DocumentController.DocumentExists(Settings.HomeDocumentID, true))
            {
                bindContent(Settings.HomeDocumentID);
                bindTree(cvMain.LoadedDoc);
            }
        }

        #endregion

        #region Show/Hide panels

        private void pbBannerClose_Click(object sender, System.EventArgs e)
        {
            doHideTopBanner();
        }

        /// <summary>
        /// Reads the banner height before setting it to zero, then grows pnlBottomHolder by that
        /// amount and moves it up by the same amount. Example: a 48 pixel banner with the holder at
        /// Top 110 moves it to Top 62 and adds 48 to its height. The setting and menu check mark
        /// follow.
        /// </summary>
        private void doHideTopBanner()
        {
            mainMenu.MPMMBannerMenuItem.Checked = false;
            int newHeight = topPanel.Height;
            pbBannerClose.Visible = false;
            topPanel.Visible = false;
            topPanel.Height = 0;
            pnlBottomHolder.Height = pnlBottomHolder.Height + newHeight;
            pnlBottomHolder.Top = pnlBottomHolder.Top - newHeight;
            Ixbeto.MPMM.Config.Settings.IsBannerVisible = false;
        }

        /// <summary>
        /// Restores the 48 pixel banner and reverses the hide shift. It should only run while the
        /// banner is hidden, which scalePageInfo ensures by checking topPanel.Visible.
        /// </summary>
        private void doShowTopBanner()
        {
            mainMenu.MPMMBannerMenuItem.Checked = true;
            pbBannerClose.Visible = true;
            topPanel.Visible = true;
            topPanel.Height = 48;
            pnlBottomHolder.Height = pnlBottomHolder.Height - topPanel.Height;
            pnlBottomHolder.Top = pnlBottomHolder.Top + topPanel.Height;
            Ixbeto.MPMM.Config.Settings.IsBannerVisible = true;
        }

        /// <summary>
        /// If the summary is still visible, it takes the full height; otherwise the whole info
        /// holder is hidden. The setting is saved so that scalePageInfo and the next start agree.
        /// </summary>
        private void relDocs_Close(object sender, System.EventArgs e)
        {
            LockWindowUpdate(pnlPageInfoHolder.Handle);
            pnlRelDocsHolder.Visible = false;
            mainMenu.MPMMRelatedTopicsMenuItem.Checked = false;
            if (pnlSummaryHolder.Visible)
            {
                pnlSummaryHolder.Height = pnlPageInfoHolder.Height;
            }
            else
            {
                pnlPageInfoHolder.Visible = false;
            }
            Ixbeto.MPMM.Config.Settings.IsRelatedDocsVisible = false;
            LockWindowUpdate(IntPtr.Zero);
        }
        /// <summary>
        /// A summary height of 0 lets related topics fill the holder. If related topics are hidden
        /// too, the holder is hidden.
        /// </summary>
        private void cSummary_Close(object sender, System.EventArgs e)
        {
            LockWindowUpdate(pnlPageInfoHolder.Handle);
            pnlSummaryHolder.Visible = false;
            mainMenu.MPMMPageSummaryMenuItem.Checked = false;
            pnlSummaryHolder.Height = 0;
            if (!pnlRelDocsHolder.Visible)
                pnlPageInfoHolder.Visible = false;
            Ixbeto.MPMM.Config.Settings.IsPageSummaryVisible = false;
            LockWindowUpdate(IntPtr.Zero);
        }
        #endregion
        #endregion


        #region miExit

        /// <summary>
        /// Close raises Closing, which saves the layout, before Application.Exit ends the message
        /// loop.
        /// </summary>
        private void miExit_Click(object sender, QMenuEventArgs e)
        {
            this.Close();
            Application.Exit();
        }

        #endregion

        #region Printing
        private void miPageSetup_Click(object sender, QMenuEventArgs e)
        {
            cvMain.DoPageSetup();
        }
        /// <summary>
        /// A full licence prints any page. A trial prints only activity, methodology, process
        /// overview and gallery pages; any other type opens the purchase dialog. The trial branch
        /// reads the type of the history's current page, so a page must have been loaded.
        /// </summary>
        private void doPrint()
        {
            if (!_license.IsTrial)
                cvMain.DoPrintContent();
            else
            {
                if (_pCont.CurrentDocument.DocumentType == ContentType.ActivityPage
                || _pCont.CurrentDocument.DocumentType == ContentType.Methodology
                || _pCont.CurrentDocument.DocumentType == ContentType.ProcessOverview
                || _pCont.CurrentDocument.DocumentType == ContentType.Gallery
                )
                    cvMain.DoPrintContent();
                else
                {
                    BuyNow buyNowPage = new BuyNow(MPMMAction.Print);
                    buyNowPage.ShowDialog();
                }
            }
		}

        private void miPrint_Click(object sender, QMenuEventArgs e)
        {
            doPrint();
        }
        #endregion


        /// <summary>
        /// The help page is found by its file name and loaded. loadDoc switches methodology if the
        /// page belongs to a different one.
        /// </summary>
        private void miGoToHelp_Click(object sender, QMenuEventArgs e)
        {
            MethodologyController.GetMethodology(Settings.SystemMethodologyID, true);
            DocumentBase doc = DocumentController.GetDocument("Help.htm", true);
            this.bindContent(doc.ID);
            this.bindTree(doc);
        }

        /// <summary>
        /// Same steps as the help item, using the tutorial page's file name.
        /// </summary>
        private void miTutorial_Click(object sender, QMenuEventArgs e)
        {
            MethodologyController.GetMethodology(Settings.SystemMethodologyID, true);
            DocumentBase doc = DocumentController.GetDocument("Tutorial.htm", true);
            this.bindContent(doc.ID);
            this.bindTree(doc);
        }

        #region settings

        /// <summary>
        /// Opens the modal settings dialog, which is also the about screen when the flag is true.
        /// The dialog gets the licence, the loaded page and the main view, and it can raise
        /// RegistrationSuccessful, which switches the window out of trial mode.
        /// </summary>
        private void doShowSettings(bool displayAboutMPMMScreen)
        {
            ShowSettings sett = new ShowSettings(displayAboutMPMMScreen, _currentlyLoadedDocument);
            sett.License = _license;
            sett.RegisteredMessage = _regMessage;
            sett.RegistrationSuccessful += new RegistrationSuccessfulEventHandler(ss_RegistrationSuccessful);
            sett.Browser = cvMain;
            sett.ShowDialog(this);
            scalePageInfo();
            MethodologyController.ResetDatasources();
        }
        #endregion

        #region about

        private void miAbout_Click(object sender, QMenuEventArgs e)
        {
            doShowSettings(true);
        }

        #endregion

        private void miNew_Click(object sender, QMenuEventArgs e)
        {
            doCreatePage();
        }

        /// <summary>
        /// Handles page-linked items built by MenuControllerEx; a DocumentID of -1 loads nothing.
        /// bindTree uses _currentlyLoadedDocument, which loadDoc has just set to the loaded page.
        /// </summary>
        private void miMPMMMenu_subMenu_Click(object sender, QMenuEventArgs e)
        {
            if (((MPMMMenuItemEx)sender).DocumentID != -1)
            {
                bindContent(((MPMMMenuItemEx)sender).DocumentID);
                bindTree(_currentlyLoadedDocument);
            }

        }
        #region Recent Pages Menu
        /// <summary>
        /// Called from bindContent after loadDoc, so if the page was in another methodology,
        /// _methodology already refers to that methodology when its name is stored.
        /// </summary>
        private void AddDocumentToRecentFilesList(DocumentBase doc)
        {
            MenuControllerEx.CreateRecentPagesMenuItem(doc.ID, doc.MethodologyID, doc.Name, _methodology.Name);
        }
        #endregion

        /// <summary>
        /// The setting is flipped first, and scalePageInfo then hides or shows the banner from the
        /// new value.
        /// </summary>
        private void miBanner_Click(object sender, QMenuEventArgs e)
        {
            Settings.IsBannerVisible = !Settings.IsBannerVisible;
            scalePageInfo();
        }

        private void miPageSummary_Click(object sender, QMenuEventArgs e)
        {
            Ixbeto.MPMM.Config.Settings.IsPageSummaryVisible = !Ixbeto.MPMM.Config.Settings.IsPageSummaryVisible;
            scalePageInfo();
        }

        private void miRelatedTopics_Click(object sender, QMenuEventArgs e)
        {
            Ixbeto.MPMM.Config.Settings.IsRelatedDocsVisible = !Ixbeto.MPMM.Config.Settings.IsRelatedDocsVisible;
            scalePageInfo();
        }

        #region Favourites Menu

        /// <summary>
        /// Stores the loaded page with the current methodology's name, so a page must be loaded.
        /// </summary>
        private void miAddToFavourites_Click(object sender, QMenuEventArgs e)
        {
            MenuControllerEx.CreateFavouritesMenuItem(_currentlyLoadedDocument.ID, _currentlyLoadedDocument.MethodologyID, _currentlyLoadedDocument.Name, _methodology.Name);
        }

        /// <summary>
        /// The favourites menu is rebuilt only when the dialog returns OK.
        /// </summary>
        private void miOrganizeFavourites_Click(object sender, QMenuEventArgs e)
        {
            Ixbeto.MPMM.UI.frmOrganizeFavourites organizeForm = new Ixbeto.MPMM.UI.frmOrganizeFavourites();
            DialogResult result = organizeForm.ShowDialog();
            if (result == DialogResult.OK)
            {
                MenuControllerEx.SetUpFavouritesMenu();
            }
        }

        #endregion

        private void miOptions_Click(object sender, QMenuEventArgs e)
        {
            doShowSettings(false);
        }

        /// <summary>
        /// The index dialog covers only the current methodology. Its chosen page is loaded and the
        /// tree follows it.
        /// </summary>
        private void miDocIndex_Click(object sender, QMenuEventArgs e)
        {
            Ixbeto.MPMM.UI.MethodologyIndex docIndex = new MethodologyIndex(_methodology);
            if (docIndex.ShowDialog() == DialogResult.OK)
            {
                bindContent(docIndex.Document.ID);
                bindTree(docIndex.Document);
            }
        }

        private void miRename_Click(object sender, QMenuEventArgs e)
        {
            cTree.BeginRename();
        }

        private void miDelete_Click(object sender, QMenuEventArgs e)
        {
            cTree.DoDelete();
        }

        private void miSearch_Click(object sender, QMenuEventArgs e)
        {
            mSearch.Methodology = _methodology;
            if (mSearch.ShowDialog() == DialogResult.OK)
            {
                bindContent(mSearch.Document.ID);
                bindTree(mSearch.Document);
            }
        }

        private void miEdit_Click(object sender, QMenuEventArgs e)
        {
            doEditPage();
        }

        /// <summary>
        /// bindContent reloads the current page and records it in history and recent pages again
        /// before the tree's duplication runs.
        /// </summary>
        private void miDuplicate_Click(object sender, QMenuEventArgs e)
        {
            bindContent(_currentlyLoadedDocument.ID);
            cTree.DoDuplication();
        }

        /// <summary>
        /// Only the page id is kept. Paste is enabled unless the current methodology is core, which
        /// matches the check miPaste_Click makes.
        /// </summary>
        private void miCopy_Click(object sender, QMenuEventArgs e)
        {
            DocumentBase doc = cTree.GetSelectedDocument();
            if (doc != null)
            {
                MenuControllerEx.SetCopiedDocumentID(doc.ID);
                mainMenu.MPMMPasteMenuItem.Enabled = !_methodology.IsCore;
            }
        }

        /// <summary>
        /// Pastes only into a non-core methodology and only if the copied page still exists. The
        /// copy goes under the selected node's page, in that node's methodology; it is added to the
        /// tree and loaded, and renaming begins at once.
        /// </summary>
        private void miPaste_Click(object sender, QMenuEventArgs e)
        {
            if (!_methodology.IsCore && MenuControllerEx.HasCopiedDocument() && DocumentController.DocumentExists(MenuControllerEx.GetCopiedDocumentID(), true))
            {
                this.Cursor = Cursors.WaitCursor;
                ContentNode node = cTree.CurrentSelectedNode;
                DocumentBase parentDoc = node.NodeContent;
                Document docToCopy = DocumentController.GetDocument(MenuControllerEx.GetCopiedDocumentID());
                Document newDoc = DocumentController.CopyDocument(docToCopy, parentDoc, false, true, node.NodeContent.MethodologyID);
                this.cTree.AddDocument(newDoc);
                this.bindContent(newDoc.ID);
                this.cTree.BeginRename();
                Cursor = Cursors.Default;
            }
        }

        private void miOpen_Click(object sender, QMenuEventArgs e)
        {
            doEditPage();
        }

        private void miSave_Click(object sender, QMenuEventArgs e)
        {
        }

        /// <summary>
        /// Copies the loaded page with the chosen name, methodology, type and child setting. The
        /// view stays on the original page.
        /// </summary>
        private void miSaveAs_Click(object sender, QMenuEventArgs e)
        {
            SaveAsDialogue sa = new SaveAsDialogue(_currentlyLoadedDocument.DocumentType);
            if (sa.ShowDialog() == DialogResult.OK)
            {
                DocumentController.CopyDocument(_currentlyLoadedDocument, sa.NewDocumentName, sa.MethodologyID, sa.DocumentType, sa.CopyChildren, true);
            }
        }

        /// <summary>
        /// Tabs are refitted whenever the main split moves, just as they are after a resize.
        /// </summary>
        private void splMain_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
        {
            this.secTabs.ReloadTabs();
        }

        /// <summary>
        /// Refreshes the menu state and the page's tree icon for the changed document without
        /// reloading any view.
        /// </summary>
        private void cvMain_DocumentChanged(DocumentChangedEventArgs e)
        {
            mainMenu.OnDocumentChanged(_methodology, e.Document);
            cTree.UpdateNodeIcon(e.Document);
        }
    }
}
