namespace EltaTo.ElementExtentions.FamilyLoaderOptions
{
    /// <summary>
    /// Loads a family again over the one in the document but keeps the parameter values set there.
    /// </summary>
    public class FamilyLoadOptionsDoNotOvewrite : FamilyLoadOptions
    {
        public FamilyLoadOptionsDoNotOvewrite()
            : base(true, false)
        {
        }
    }
}
