/*
 * Plain record of one Methodology row, filled by MethodologyController's toMethodology.
 */
namespace Ixbeto.MPMM
{
    public class Methodology
    {
        public int ID;
        public string Name;
        public string LongName;
        public bool IsCore;
        public bool IsHidden;
    }
}
