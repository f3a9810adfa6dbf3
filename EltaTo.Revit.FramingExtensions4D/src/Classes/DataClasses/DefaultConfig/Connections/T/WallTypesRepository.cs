/*
 * Read-only source of the wall types in a Revit document, each wrapped as
 * HostObjAttributesInfoExtended, with lookup by Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using EltaTo.CollectionExtensions;
using EltaTo.ElementUtils;
using EltaTo.Repository.Repositories.Interfaces;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T
{
    public class WallTypesRepository : IGetRepositoryWithMaybe<HostObjAttributesInfoExtended>,
        IGetRepositoryWithId<HostObjAttributesInfoExtended>
    {
        private readonly List<HostObjAttributesInfoExtended> _items;

        public WallTypesRepository(List<HostObjAttributesInfoExtended> items)
        {
            // A null list becomes empty, so Get never returns null.
            _items = items ?? new List<HostObjAttributesInfoExtended>();
        }
        public Maybe<HostObjAttributesInfoExtended> Get(string id)
        {
            // Linear search by Guid; the result of FirstOrDefault is handed to Maybe.Some.
            return Maybe<HostObjAttributesInfoExtended>.Some(_items.FirstOrDefault(x => x.Guid == id));
        }

        /// <summary>
        /// Returns the stored list itself, so every caller sharing this repository sees the same
        /// item instances.
        /// </summary>
        public List<HostObjAttributesInfoExtended> Get()
        {
            return _items;
        }

        public static WallTypesRepository Create(Document doc)
        {
            // Collects the document's WallType element types once, into a list; later changes to
            // the document do not reach this repository.
            return new WallTypesRepository(CollectorUtils.GetElementTypesOfClass(doc, typeof(WallType)).Select(x => new HostObjAttributesInfoExtended(x as WallType, false)).ToList());
        }
    }
}
