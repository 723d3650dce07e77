namespace Ixbeto.MPMM
{
    public class DatabaseUpdateController
    {
        public static bool IsDatabaseUpdateRequired(bool isUserDB) { return false; }
        public static void UpdateDatabase(bool isUserDB) { }
    }
}
