/*
 * Revit external-event handler that runs the additional-details select-and-insert for the
 * vertical-face window when Revit executes the raised event. The window is given at construction
 * and passed on unchanged. Any exception from the insert is swallowed, so Execute always returns
 * normally.
 */
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public class AdditionalDetailsServiceSelectAndInsertEventHandler : IExternalEventHandler
    {
        private DetailsOnVerticalFace _form;

        public AdditionalDetailsServiceSelectAndInsertEventHandler(DetailsOnVerticalFace form)
        {
            _form = form;
        }

        public void Execute(UIApplication app)
        {
            try
            {
                AdditionalDetailsService.SelectAndInsert(_form);
            }
            catch
            {
            }
        }

        public string GetName()
        {
            return "AdditionalDetailsServiceSelectAndInsertEventHandler";
        }
    }
}
