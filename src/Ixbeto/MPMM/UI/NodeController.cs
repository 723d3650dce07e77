namespace Ixbeto.MPMM.UI
{
    public class NodeController
    {
        public static void Clear(ContentType type) { }
    }
}
