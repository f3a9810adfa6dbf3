using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    /// <summary>
    /// The one transaction that the smart details jobs share on the document they work on
    /// (<see cref="DetailSettings.doc"/>): details are inserted and types are brought in from the
    /// template project in it, so one insertion is undone as one step.
    /// </summary>
    public static class SmartConnectionsGlobalTransaction
    {
        private static SmartConnectionsTransaction _transaction;
        private static Document _document;

        /// <summary>
        /// The shared transaction, made anew when the jobs work on another document; null while
        /// they work on none.
        /// </summary>
        public static SmartConnectionsTransaction Transaction
        {
            get
            {
                var doc = DetailSettings.doc;
                if (doc == null)
                {
                    return null;
                }
                if (_transaction == null || _document != doc)
                {
                    _document = doc;
                    _transaction = new SmartConnectionsTransaction(new Autodesk.Revit.DB.Transaction(doc, Ac.Mui.Localization.GetString("globalCaptionSmartDetails")));
                }
                return _transaction;
            }
        }
    }
}
