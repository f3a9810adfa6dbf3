/*
 * Holds a bindable command that opens Revit's Type Properties dialog for the element in
 * SelectedElement. The command is built on first read, and it can run only while an element is
 * set. Running it first selects and shows that element in the active UI document. It then posts
 * Revit's built-in Type Properties command if the application accepts it. A posted command runs
 * after control returns to Revit, so the dialog acts on the selection just made.
 */
using EltaTo.ElementUtils;
using EltaTo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows.Input;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    public class OpenTypePropertiesCommand : BindableBase
    {
        private UIApplication _uiApp;
        private Element _selectedElement;

        public Element SelectedElement
        {
            get => _selectedElement;
            set => SetProperty(ref _selectedElement, value);
        }
        public OpenTypePropertiesCommand(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        public ICommand OpenTypeProperties
        {
            get
            {
                if (_openTypeProperties == null)
                {
                    _openTypeProperties = new RelayCommandWithRS(param =>
                    {
                        PostOpenTypePropertiesRevitCommand();
                    }, param => SelectedElement != null);
                }

                return _openTypeProperties;
            }
            // Assigning null here makes the next read build a fresh command.
            set => _openTypeProperties = value;
        }

        private void PostOpenTypePropertiesRevitCommand()
        {
            // Without a UIApplication the command does nothing.
            if (_uiApp != null)
            {
                SelectionUtils.SelectElement(_uiApp.ActiveUIDocument, SelectedElement, show: true);
                var openTypePropertiesRevitCommandId = RevitCommandId.LookupPostableCommandId(PostableCommand.TypeProperties);
                // The command is posted only if Revit reports it can be posted at this moment.
                // Otherwise the element stays selected and no dialog opens.
                if (_uiApp.CanPostCommand(openTypePropertiesRevitCommandId))
                {
                    _uiApp.PostCommand(openTypePropertiesRevitCommandId);
                }
            }
        }

        private ICommand _openTypeProperties;
    }
}
