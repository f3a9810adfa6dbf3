using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof
{
    /// <summary>
    /// Deletes the inserted roof beams (girders, sleepers) that the provider finds from the user's
    /// selection; when it finds none, the given message is shown and nothing is deleted.
    /// </summary>
    public class InsertedRaftersDeleter
    {
        private readonly DocumentContainer _docH;
        private readonly string _nothingFoundMessage;
        private readonly IProvider<List<Element>> _insertedProvider;

        public InsertedRaftersDeleter(DocumentContainer docH, string nothingFoundMessage, IProvider<List<Element>> insertedProvider)
        {
            _docH = docH;
            _nothingFoundMessage = nothingFoundMessage;
            _insertedProvider = insertedProvider;
        }

        public bool Delete()
        {
            List<Element> inserted = _insertedProvider.Provide();
            if (inserted.IsNullOrEmptyIList())
            {
                MessageBoxUtilities.ShowMessage1(_nothingFoundMessage, MessageBoxIcon.Warning);
                return false;
            }
            DocumentUtils.DeleteElements(inserted.Select(x => x.Id).ToList(), _docH.Doc);
            return true;
        }
    }
}
