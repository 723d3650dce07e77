/*
 * Caches the whole user database in one static DataSet, loaded by the first Table call from the
 * path current at that moment. Save writes every table back to that same path, and Reset makes the
 * next Table call reload, possibly from a new path.
 */
using System.Data;
using Ixbeto.MPMM.Config;

namespace Ixbeto.MPMM
{
    /// <summary>
    /// The user database MPMMUser.dat: a DataSet read once from its XML (with schema) and written
    /// back after each change.
    /// </summary>
    internal class Database
    {
        private static DataSet _data;
        private static string _path;

        public static DataTable Table(string name)
        {
            if (_data == null)
            {
                _path = Settings.UserDatasourcePath;
                _data = new DataSet();
                _data.ReadXml(_path, XmlReadMode.ReadSchema);
            }
            return _data.Tables[name];
        }

        public static void Save()
        {
            // Needs a prior Table call, since _data is null until then.
            _data.AcceptChanges();
            _data.WriteXml(_path, XmlWriteMode.WriteSchema);
        }

        public static void Reset()
        {
            _data = null;
        }

        public static int NextID(DataTable table)
        {
            object max = table.Compute("MAX(ID)", "");
            // An empty table gives DBNull and so 1; a highest ID of 7 gives 8.
            return max == System.DBNull.Value ? 1 : (int)max + 1;
        }

        public static string GetInfo(string name)
        {
            DataRow row = Table("Info").Rows.Find(name);
            return row == null ? "" : (string)row["Value"];
        }

        public static void SetInfo(string name, string value)
        {
            DataRow row = Table("Info").Rows.Find(name);
            if (row == null)
                Table("Info").Rows.Add(name, value);
            else
                row["Value"] = value;
        }
    }
}
