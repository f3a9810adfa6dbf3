using Autodesk.Revit.UI;

namespace EltaTo.Common.ExternalApplication
{
    /// <summary>
    /// Manager of an external application: the host's application object the application was
    /// started with.
    /// </summary>
    public class ExternalApplicationManager<T>
    {
        public UIControlledApplication UIControlledApplication { get; set; }
    }
}
