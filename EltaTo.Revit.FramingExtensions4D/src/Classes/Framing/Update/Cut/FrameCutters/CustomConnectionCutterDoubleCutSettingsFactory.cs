/*
 * Pairs each member placed for a custom join with the cut settings of the join item bound to its
 * position in the list, and hands the pairs to a CustomConnectionCutterDoubleCut. A null
 * connection binds no items, so every member then gets default settings.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.FrameCutters
{
    /// <summary>
    /// Makes the cutter of the members of a custom join: each member takes the cut settings of
    /// the join item it was placed for.
    /// </summary>
    public static class CustomConnectionCutterDoubleCutSettingsFactory
    {
        public static CustomConnectionCutterDoubleCut Create(CustomConnectionBase connection, List<FamilyInstance> toCutWith,
            List<FamilyInstance> toCutAgainst, List<FamilyInstance> openingElementsToCutWithVoid)
        {
            var members = toCutWith ?? new List<FamilyInstance>();
            // The binder's result is keyed by each member's index in members, which is why the
            // pairing below uses the Select index.
            var items = connection == null ? new Dictionary<int, ItemInJoinVm>() : CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(members, connection);
            // A member with no bound item, or whose item has no cut settings, falls back to new
            // default settings.
            var cuts = members.Select((beam, index) => new KeyValuePair<FamilyInstance, CustomCutSettings>(beam,
                items.TryGetValue(index, out var item) && item?.CutSettings != null ? item.CutSettings : new CustomCutSettings())).ToList();
            return new CustomConnectionCutterDoubleCut(cuts, toCutAgainst, openingElementsToCutWithVoid);
        }
    }
}
