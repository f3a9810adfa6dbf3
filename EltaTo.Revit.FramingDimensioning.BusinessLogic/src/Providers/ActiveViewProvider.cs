using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    /// <summary>
    /// The view that is active in the document at the moment it is asked for; as an element, the
    /// view is where the dimension groups made in it are kept.
    /// </summary>
    public class ActiveViewProvider : IProvider<View>, IProvider<Element>
    {
        private readonly UIDocument _uiDocument;

        public ActiveViewProvider(UIDocument uiDocument)
        {
            _uiDocument = uiDocument;
        }

        public View Provide()
        {
            return _uiDocument.ActiveView;
        }

        Element IProvider<Element>.Provide()
        {
            return Provide();
        }
    }
}
