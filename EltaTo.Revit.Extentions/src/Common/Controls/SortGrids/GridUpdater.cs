/*
 * A Revit dynamic updater for the grid category. Its static methods register and unregister it for
 * an add-in. When grids are added, deleted or changed, Execute gathers the affected ids and works
 * out which orientations are involved (horizontal, vertical, diagonal, curved). It then passes
 * those as a list of letter codes to AutoSortGrids.AutomaticSort. The static methods build a new
 * instance only to get the fixed UpdaterId, which every instance shares for a given AddInId.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using EltaTo.ElementUtils;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.Extentions.Common.Controls.SortGrids;
using ElementId = Autodesk.Revit.DB.ElementId;
using Document = Autodesk.Revit.DB.Document;

namespace EltaTo.Revit.Extentions.Common.Controls.SortGrids
{
    public class GridUpdater : IUpdater
    {
        public static bool m_updateActive = false;
        private AddInId addinID = null;
        private UpdaterId updaterID = null;
        private UIDocument _uidoc = null;

        public GridUpdater(AddInId id)
        {
            addinID = id;
            // The Guid is fixed, so every instance built from the same AddInId has an equal
            // UpdaterId; this lets RegisterUpdater and UnregisterUpdater query the registry
            // through a fresh instance.
            updaterID = new UpdaterId(addinID, new Guid("8E7A54C0-2DB6-4E47-886F-96DB23972362"));
        }

        public void Execute(UpdaterData data)
        {
            ICollection<ElementId> added = data.GetAddedElementIds();
            ICollection<ElementId> deleted = data.GetDeletedElementIds();
            ICollection<ElementId> modified = data.GetModifiedElementIds();

            // Sorting runs only when at least one of the three id sets is non-empty.
            if ((added.Count == 0) && (modified.Count == 0) && (deleted.Count == 0)) { }
            else { GridsAddedEvent(data); }
        }

        private void GridsAddedEvent(UpdaterData data)
        {
            // The added, modified and deleted ids are merged into one list so a single loop can
            // classify them.
            List<Autodesk.Revit.DB.ElementId> wallElements = data.GetAddedElementIds() as List<Autodesk.Revit.DB.ElementId>;
            wallElements.AddRange(data.GetModifiedElementIds());
            wallElements.AddRange(data.GetDeletedElementIds());

            Autodesk.Revit.DB.Document document = data.GetDocument();
            Autodesk.Revit.DB.XYZ horisontal = new Autodesk.Revit.DB.XYZ(1, 0, 0);
            Autodesk.Revit.DB.XYZ vertical = new Autodesk.Revit.DB.XYZ(0, 1, 0);
            bool IsHorisontal = false;
            bool IsVertical = false;
            bool IsDiagonal = false;
            bool IsCurved = false;
            foreach (var elid in wallElements)
            {
                Autodesk.Revit.DB.Element grid = CollectorUtils.GetElement(document, elid);
                // A deleted grid no longer resolves to an element, so its direction cannot be
                // read; every orientation flag is set so that all groups are re-sorted. A null
                // element also fails the Grid test below, so it goes no further.
                if (grid == null)
                {
                    IsHorisontal = true;
                    IsVertical = true;
                    IsDiagonal = true;
                    IsCurved = true;
                }
                Line gridAxeLine = null;
                if (grid is Grid)
                {
                    Grid gridRef = grid as Grid;
                    if (!gridRef.IsCurved)
                    {
                        gridAxeLine = gridRef.Curve as Line;
                        // Both +X and -X count as horizontal, so a grid drawn right-to-left is
                        // treated like one drawn left-to-right; for example, direction (-1,0,0)
                        // matches horisontal.Negate().
                        if (gridAxeLine.Direction.IsAlmostEqualTo(horisontal) || gridAxeLine.Direction.IsAlmostEqualTo(horisontal.Negate()))
                        {
                            IsHorisontal = true;
                        }
                        else if (gridAxeLine.Direction.IsAlmostEqualTo(vertical) || gridAxeLine.Direction.IsAlmostEqualTo(vertical.Negate()))
                        {
                            IsVertical = true;
                        }
                        else
                        {
                            // Any straight grid that is not parallel to the X or Y axis.
                            IsDiagonal = true;
                        }
                    }
                    else { IsCurved = true; }
                }

            }

            // Letters are added in the fixed order H, V, D, C, one per flag set. For example, a
            // single modified horizontal grid gives ["H"], while any deletion gives all four.
            List<string> key = new List<string>();
            if (IsHorisontal) { key.Add("H"); }
            if (IsVertical) { key.Add("V"); }
            if (IsDiagonal) { key.Add("D"); }
            if (IsCurved) { key.Add("C"); }

            AutoSortGrids.AutomaticSort(data.GetDocument(), key);
        }

        public string GetAdditionalInformation()
        {
            return "Automatically call Grid Sorting";
        }

        public ChangePriority GetChangePriority()
        {
            return ChangePriority.GridsLevelsReferencePlanes;
        }

        public UpdaterId GetUpdaterId()
        {
            return updaterID;
        }

        public string GetUpdaterName()
        {
            return "Grid sorting updater";
        }
        public static void RegisterUpdater(AddInId addInId)
        {
            ///get the instance of our custom IUpdater class
            IUpdater updater = new GridUpdater(addInId);
            // Registration and triggers are added only once; a repeated call for the same add-in
            // finds the id already registered and adds no duplicate triggers.
            if (!UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                // The second argument marks the updater as optional in the Revit API, so documents
                // edited with it can open where the add-in is absent.
                UpdaterRegistry.RegisterUpdater(updater, true); //register the IUpdater class insance

                //create a filter to drill into the specific element attributes, we only care about grids
                ElementFilter Wallfilter = new ElementCategoryFilter(BuiltInCategory.OST_Grids);
                //add a trigger for addition of grids
                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), Wallfilter, Element.GetChangeTypeElementAddition());
                //add a trigger for deletion of grids
                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), Wallfilter, Element.GetChangeTypeElementDeletion());
                //add a trigger for modification of grids
                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), Wallfilter, Element.GetChangeTypeGeometry());
                // The "any change" trigger also covers non-geometry edits, such as parameter
                // changes, that the geometry trigger alone would miss.
                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), Wallfilter, Element.GetChangeTypeAny());

            }
        }
        public static void UnregisterUpdater(AddInId addInId)
        {
            // Any exception during unregistering is swallowed, so the caller carries on whether or
            // not removal succeeded.
            try
            {
                IUpdater updater = new GridUpdater(addInId);
                if (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
                { UpdaterRegistry.UnregisterUpdater(updater.GetUpdaterId()); }
            }
            catch (Exception ex)
            {

            }

        }
    }
}
