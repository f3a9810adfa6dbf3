namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    /// <summary>
    /// Creates or updates the cripples above an opening's header.
    /// </summary>
    public interface ITopCrippleUpdater
    {
        void CreateUpdateTopCripples(bool headerFrameExists);
    }
}
