/*
 * Holds a bindable command that selects SelectedElement in Revit and brings it into view. The
 * command is built on first read, and it can run only while an element is set. A UIDocument is
 * built from the element's own document. Any exception during selection or display is swallowed,
 * so a failure never reaches the caller.
 */
using EltaTo.ElementUtils;
using EltaTo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows.Input;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    public class SelectElementInViewCommand : BindableBase
    {
        private Element _selectedElement;

        public Element SelectedElement
        {
            get => _selectedElement;
            set => SetProperty(ref _selectedElement, value);
        }


        public ICommand SelectElementInProject
        {
            get
            {
                if (_selectElementInProject == null)
                {
                    _selectElementInProject = new RelayCommandWithRS(param =>
                    {
                        SelectElementInDocument();
                    }, param => SelectedElement != null);
                }

                return _selectElementInProject;
            }
            set => _selectElementInProject = value;
        }

        private void SelectElementInDocument()
        {
            try
            {
                if (_selectedElement != null)
                {
                    // The UIDocument wraps the element's document rather than an active one passed
                    // in.
                    var uidoc = new UIDocument(_selectedElement.Document);
                    SelectionUtils.SelectElement(uidoc, _selectedElement, show: true);

                    // After selection, the view is moved to show the element by its id.
                    uidoc.ShowElements(_selectedElement.Id);
                }
            }
            catch
            {
                
            }
        }

        private ICommand _selectElementInProject;
    }
}
