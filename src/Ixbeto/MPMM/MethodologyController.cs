using System.Collections.Generic;
using System.Data;

namespace Ixbeto.MPMM
{
    public class MethodologyController
    {
        /// <summary>
        /// Null when no methodology has that id.
        /// </summary>
        public static Methodology GetMethodology(int id, bool isUserDB)
        {
            DataRow row = Database.Table("Methodology").Rows.Find(id);
            return row == null ? null : toMethodology(row);
        }

        public static bool Exists(int id)
        {
            return Database.Table("Methodology").Rows.Find(id) != null;
        }

        /// <summary>
        /// All methodologies in id order, hidden ones included.
        /// </summary>
        public static List<Methodology> ListAll(bool isUserDB)
        {
            List<Methodology> list = new List<Methodology>();
            foreach (DataRow row in Database.Table("Methodology").Select("", "ID"))
                list.Add(toMethodology(row));
            return list;
        }

        public static void SetHidden(int id, bool isHidden)
        {
            Database.Table("Methodology").Rows.Find(id)["IsHidden"] = isHidden;
            Database.Save();
        }

        /// <summary>
        /// Drops what is held in memory so the next call re-reads the database file.
        /// </summary>
        public static void ResetDatasources()
        {
            Database.Reset();
        }

        private static Methodology toMethodology(DataRow row)
        {
            Methodology meth = new Methodology();
            meth.ID = (int)row["ID"];
            meth.Name = (string)row["Name"];
            meth.LongName = (string)row["LongName"];
            meth.IsCore = (bool)row["IsCore"];
            meth.IsHidden = (bool)row["IsHidden"];
            return meth;
        }
    }
}
