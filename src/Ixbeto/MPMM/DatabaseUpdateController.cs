/*
 * Brings a user database below schema version 2 up to date by adding and filling
 * Document.UserEditable, then records version 2 and saves.
 */
using System.Data;

namespace Ixbeto.MPMM
{
    /// <summary>
    /// Upgrades an older database in place. Version 1 lacked Document.UserEditable.
    /// </summary>
    public class DatabaseUpdateController
    {
        private const int CurrentVersion = 2;

        public static bool IsDatabaseUpdateRequired(bool isUserDB)
        {
            // A missing SchemaVersion reads as an empty string, which int.Parse rejects with
            // FormatException.
            return int.Parse(Database.GetInfo("SchemaVersion")) < CurrentVersion;
        }

        public static void UpdateDatabase(bool isUserDB)
        {
            DataTable docs = Database.Table("Document");
            if (!docs.Columns.Contains("UserEditable"))
            {
                docs.Columns.Add("UserEditable", typeof(bool));
                // Pages of core methodologies become read-only and all others editable.
                foreach (DataRow row in docs.Rows)
                    row["UserEditable"] = !MethodologyController.GetMethodology((int)row["MethodologyID"], isUserDB).IsCore;
            }
            Database.SetInfo("SchemaVersion", CurrentVersion.ToString());
            Database.Save();
        }
    }
}
