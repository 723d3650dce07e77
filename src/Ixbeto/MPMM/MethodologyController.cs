using System.Collections.Generic;

namespace Ixbeto.MPMM
{
    public class MethodologyController
    {
        /// <summary>
        /// Null when no methodology has that id.
        /// </summary>
        public static Methodology GetMethodology(int id, bool isUserDB)
        {
            return null; // TODO data layer
        }

        public static bool Exists(int id)
        {
            return false; // TODO data layer
        }

        /// <summary>
        /// All methodologies in id order, hidden ones included.
        /// </summary>
        public static List<Methodology> ListAll(bool isUserDB)
        {
            return new List<Methodology>(); // TODO data layer
        }

        public static void SetHidden(int id, bool isHidden)
        {
            // TODO data layer
        }

        /// <summary>
        /// Drops what is held in memory so the next call re-reads the database file.
        /// </summary>
        public static void ResetDatasources()
        {
            // TODO data layer
        }
    }
}
