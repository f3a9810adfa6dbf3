namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom
{
    /// <summary>
    /// Creates or updates the cripples below an opening's sill.
    /// </summary>
    public interface IBottomCrippleUpdater
    {
        void CreateUpdateBottomCrippleStuds(bool headerFrameExists);
    }
}
