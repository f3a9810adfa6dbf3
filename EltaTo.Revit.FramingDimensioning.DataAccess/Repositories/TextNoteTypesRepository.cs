/*
 * Lists the document's text note types as display items whose id is the string form of the element
 * id and whose text is the type name, and looks one item up by that id.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CollectionExtensions;
using EltaTo.Common.Model;
using EltaTo.Repository.Repositories.Interfaces;

namespace EltaTo.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// The text note types of a document, as items with the element id as id.
    /// </summary>
    public class TextNoteTypesRepository : IGetRepositoryWithMaybe<DisplayModel>
    {
        private readonly Document _document;

        public TextNoteTypesRepository(Document document)
        {
            _document = document;
        }

        public List<DisplayModel> Get()
        {
            return new FilteredElementCollector(_document)
                .OfClass(typeof(TextNoteType))
                .Select(t => new DisplayModel(t.Id.ToString(), t.Name))
                .ToList();
        }

        public Maybe<DisplayModel> Get(string id)
        {
            // Each lookup collects every text note type again, then takes the first item whose id
            // string equals the given one.
            return Maybe<DisplayModel>.Some(Get().FirstOrDefault(m => m.Id == id));
        }
    }
}
