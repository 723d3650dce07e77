namespace Ixbeto.MPMM
{
    public class Utilities
    {
        public static bool IsMSWordInstalled() { return false; }
    }
}
