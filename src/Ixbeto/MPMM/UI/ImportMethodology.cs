/*
 * Merges core methodologies from a chosen XML data file into the user's file. The core flag on the
 * source's methodology rows picks the IDs. For those IDs, the methodology and page rows in the
 * user file are swapped for the source's, the related-topic rows of the old pages are dropped and
 * those of the new pages are added, and the user file is rewritten. Each new page's images are
 * then written from the source rows into a folder named by the page ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Ixbeto.MPMM.Config;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// Replaces the core methodologies of the user database, with their pages and related
    /// topics, by those of the template database (or another chosen file), and writes the
    /// images of those pages to their page folders (the database's image rows are read only by
    /// a first run). User methodologies are left as they are. Cancel leaves the database unchanged.
    /// </summary>
    public class ImportMethodology : Form
    {
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.TextBox txtFile;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.OpenFileDialog ofdFile;

        public ImportMethodology()
        {
            InitializeComponent();
            // The box starts with the template file path derived from the executable path, and
            // Browse can replace it.
            this.txtFile.Text = Settings.TemplateDatasourcePath(Application.ExecutablePath);
        }

        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.txtFile = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.ofdFile = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            //
            // lblInfo
            //
            this.lblInfo.Location = new System.Drawing.Point(12, 12);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(416, 48);
            this.lblInfo.Text = "An existing MPMM database was found. Import updates its core methodologies from the file below; your own methodologies and pages are kept.";
            //
            // txtFile
            //
            this.txtFile.Location = new System.Drawing.Point(12, 68);
            this.txtFile.Name = "txtFile";
            this.txtFile.Size = new System.Drawing.Size(328, 20);
            this.txtFile.TabIndex = 0;
            //
            // btnBrowse
            //
            this.btnBrowse.Location = new System.Drawing.Point(348, 66);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(80, 24);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            //
            // btnImport
            //
            this.btnImport.Location = new System.Drawing.Point(260, 104);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(80, 24);
            this.btnImport.TabIndex = 2;
            this.btnImport.Text = "Import";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            //
            // btnCancel
            //
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(348, 104);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            //
            // ofdFile
            //
            this.ofdFile.Filter = "MPMM databases (*.dat)|*.dat";
            //
            // ImportMethodology
            //
            this.AcceptButton = this.btnImport;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(440, 140);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.txtFile);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportMethodology";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Update Core Content";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
            if (this.ofdFile.ShowDialog(this) == DialogResult.OK)
                this.txtFile.Text = this.ofdFile.FileName;
        }

        private void btnImport_Click(object sender, System.EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            DataSet source = new DataSet();
            source.ReadXml(this.txtFile.Text, XmlReadMode.ReadSchema);
            DataSet user = new DataSet();
            user.ReadXml(Settings.UserDatasourcePath, XmlReadMode.ReadSchema);

            // Example: source methodologies 1 and 2 flagged core and 5 not flagged give coreIDs
            // [1, 2], so only rows tied to 1 and 2 are touched.
            List<int> coreIDs = new List<int>();
            foreach (DataRow row in source.Tables["Methodology"].Rows)
            {
                if (Convert.ToBoolean(row["IsCore"]))
                    coreIDs.Add(Convert.ToInt32(row["ID"]));
            }
            // Old page IDs are read before the Document rows are replaced, because afterwards the
            // user table holds only the new pages and the related rows of dropped pages could no
            // longer be found.
            List<int> oldPages = listPages(user.Tables["Document"], coreIDs);
            List<int> newPages = listPages(source.Tables["Document"], coreIDs);
            replaceRows(source.Tables["Methodology"], user.Tables["Methodology"], "ID", coreIDs);
            replaceRows(source.Tables["Document"], user.Tables["Document"], "MethodologyID", coreIDs);
            deleteRows(user.Tables["Related"], "DocumentID", oldPages);
            importRows(source.Tables["Related"], user.Tables["Related"], "DocumentID", newPages);

            user.AcceptChanges();
            user.WriteXml(Settings.UserDatasourcePath, XmlWriteMode.WriteSchema);
            MethodologyController.ResetDatasources();
            // Images are written after the user file is saved and ResetDatasources has run, and
            // the page lookups in writePageImages go through DocumentController.
            writePageImages(source.Tables["DocumentImage"], newPages);

            this.Cursor = Cursors.Default;
            this.DialogResult = DialogResult.OK;
        }

        private static List<int> listPages(DataTable documents, List<int> methodologyIDs)
        {
            List<int> pages = new List<int>();
            foreach (DataRow row in documents.Rows)
            {
                if (methodologyIDs.Contains(Convert.ToInt32(row["MethodologyID"])))
                    pages.Add(Convert.ToInt32(row["ID"]));
            }
            return pages;
        }

        /// <summary>
        /// Deleting before importing means a key present in both tables ends with only the source's
        /// rows.
        /// </summary>
        private static void replaceRows(DataTable source, DataTable target, string column, List<int> ids)
        {
            deleteRows(target, column, ids);
            importRows(source, target, column, ids);
        }

        private static void deleteRows(DataTable table, string column, List<int> ids)
        {
            // Select() returns an array of the rows, so rows can be removed from the table while
            // this loop walks the array rather than the live collection.
            foreach (DataRow row in table.Select())
            {
                if (ids.Contains(Convert.ToInt32(row[column])))
                    table.Rows.Remove(row);
            }
        }

        private static void importRows(DataTable source, DataTable target, string column, List<int> ids)
        {
            foreach (DataRow row in source.Rows)
            {
                if (ids.Contains(Convert.ToInt32(row[column])))
                    target.ImportRow(row);
            }
        }

        /// <summary>
        /// Writes the images each imported page names into its page folder, as the first run does.
        /// </summary>
        private static void writePageImages(DataTable images, List<int> pages)
        {
            foreach (int id in pages)
            {
                string folder = Path.Combine(Settings.UserHtmlResourcesPath, id.ToString());
                Directory.CreateDirectory(folder);
                foreach (string name in DocumentImageController.ListNamesForDocument(DocumentController.GetDocument(id, true)))
                {
                    foreach (DataRow row in images.Rows)
                    {
                        // Rows match by file name alone: for page 12 naming chart.png, every row
                        // called chart.png writes UserHtmlResourcesPath/12/chart.png, and the last
                        // one written stays.
                        if ((string)row["FileName"] == name)
                            File.WriteAllBytes(Path.Combine(folder, name), (byte[])row["ImageContent"]);
                    }
                }
            }
        }
    }
}
