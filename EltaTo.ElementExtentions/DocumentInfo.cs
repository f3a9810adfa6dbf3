namespace EltaTo.ElementExtentions
{
    /// <summary>
    /// Describes the document an element comes from (the host model or a linked one).
    /// </summary>
    public class DocumentInfo
    {
    }
}
