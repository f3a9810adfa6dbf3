/*
 * Stores the wall types chosen for a connection entry and tests membership by guid, family name
 * and type name through IsEqual.
 */
using Tallenex.Revit.Framing4D.UI.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T
{
    public class WallTypeSelectedItems
    {
        public List<HostObjAttributesInfoExtended> SelectedItems = new List<HostObjAttributesInfoExtended>();

        public bool Contains(HostObjAttributesInfoExtended item)
        {
            return SelectedItems != null && item != null && SelectedItems.Any(x => x.IsEqual(item.Guid, item.FamilyName, item.TypeName));
        }

        /// <summary>
        /// False when the list or any argument is null, so a type lacking any of the three values
        /// never matches.
        /// </summary>
        public bool Contains(string guid, string familyName, string typeName)
        {
            return SelectedItems != null && guid !=null && familyName != null && typeName != null && SelectedItems.Any(x => x.IsEqual(guid, familyName, typeName));
        }
    }
}
