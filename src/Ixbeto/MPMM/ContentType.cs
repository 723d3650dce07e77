namespace Ixbeto.MPMM
{
    /// <summary>
    /// The kind of a page. Trial users see the full text only of Methodology, ProcessOverview,
    /// ActivityPage and Gallery pages.
    /// </summary>
    public enum ContentType
    {
        Methodology = 0,
        ProcessOverview = 1,
        ActivityPage = 2,
        Gallery = 3,
        Template = 4
    }
}
