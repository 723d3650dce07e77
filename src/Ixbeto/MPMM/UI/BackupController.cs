using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using Ixbeto.MPMM.Config;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// A backup is a zip holding the database file at its top and one folder per page id, the
    /// layout that the start-up restore in MainLayoutEnt moves back into place.
    /// </summary>
    public class BackupController
    {
        public static void DoBackup()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "MPMM backup files (*.zip)|*.zip";
            sfd.FileName = "MPMM Backup " + DateTime.Now.ToString("yyyy-MM-dd") + ".zip";
            if (sfd.ShowDialog() != DialogResult.OK)
                return;
            if (File.Exists(sfd.FileName))
                File.Delete(sfd.FileName);
            ZipArchive zip = ZipFile.Open(sfd.FileName, ZipArchiveMode.Create);
            try
            {
                zip.CreateEntryFromFile(Settings.UserDatasourcePath, Path.GetFileName(Settings.UserDatasourcePath));
                foreach (string folder in Directory.GetDirectories(Settings.UserHtmlResourcesPath))
                {
                    string folderName = Path.GetFileName(folder);
                    zip.CreateEntry(folderName + "/");
                    foreach (string file in Directory.GetFiles(folder))
                        zip.CreateEntryFromFile(file, folderName + "/" + Path.GetFileName(file));
                }
            }
            finally
            {
                zip.Dispose();
            }
            MessageBox.Show("Your MPMM content has been backed up to " + sfd.FileName + ".", "Backup complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Unpacks a backup into a temporary folder; the next start restores it from there.
        /// </summary>
        public static void DoRestore()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "MPMM backup files (*.zip)|*.zip";
            if (ofd.ShowDialog() != DialogResult.OK)
                return;
            string folder = Path.Combine(Settings.MPMMTempFilePath, "Restore");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            ZipFile.ExtractToDirectory(ofd.FileName, folder);
            Settings.TempRestorePath = folder;
            MessageBox.Show("Your MPMM content will be restored from the backup the next time you start MPMM.", "Restore ready", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
