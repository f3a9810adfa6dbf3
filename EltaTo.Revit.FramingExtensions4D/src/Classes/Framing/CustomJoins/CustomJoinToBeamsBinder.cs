/*
 * Maps the beams of a framing join onto the items of a custom connection definition, then groups
 * them into rows for display and framing. Each definition item claims as many consecutive beam
 * positions as its Count, so beam i is paired with the item whose slot range holds i. The other
 * methods reuse this walk to return dictionaries, tuple lists or rows. A row starts at every slot
 * whose item is not aligned JoinWithPrevious, and GetRowCount counts those slots from the
 * definition alone. Most grouping methods catch and discard exceptions, returning whatever was
 * built so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.ProgressBar;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    public class CustomJoinToBeamsBinder
    {
        /// <summary>
        /// Walks the items in order with a flat slot counter. Items with Count 2 and then Count 3
        /// give beams 0 and 1 the first definition and beams 2 to 4 the second. Beams past the
        /// total slot count get no entry. Keys are beam positions, and the beams themselves are
        /// only counted.
        /// </summary>
        public static Dictionary<int, ItemInJoinVm> BindBeamsToCustomJoinItems<T>(List<T> beams, CustomConnectionBase customConnection) where T : Element
        {
            Dictionary<int, ItemInJoinVm> bindBeams = new Dictionary<int, ItemInJoinVm>();

            for (int i = 0; i < beams.Count; i++)
            {
                // Restarted for every beam, so each search rescans the definition from its first
                // slot.
                int idx = -1;
                for (int j = 0; j < customConnection.Definition.Items.Count; j++)
                {
                    bool found = false;
                    for (int a = 0; a < customConnection.Definition.Items[j].JoinItemDefinition.Count; a++)
                    {
                        idx++;
                        // The beam's position falls inside this item's slot range.
                        if (idx == i)
                        {
                            bindBeams.Add(i, customConnection.Definition.Items[j].JoinItemDefinition);
                            found = true;
                            break;
                        }

                    }
                    // Leaves the item loop too once the beam is bound, so no later item can claim
                    // it.
                    if (found)
                    {
                        break;
                    }
                }
            }

            return bindBeams;
        }

        /// <summary>
        /// Same slot walk, but keyed by the beam's full instance list from GetAllBeams. Because
        /// List&lt;T&gt; compares by reference, a lookup needs the same list instance that was
        /// stored.
        /// </summary>
        public static Dictionary<List<FamilyInstance>, ItemInJoinVm> BindBeamsToCustomJoinItemsWithSplit(List<FramingBeam> beams, CustomConnectionBase customConnection, Document doc)
        {
            Dictionary<List<FamilyInstance>, ItemInJoinVm> bindBeams = new Dictionary<List<FamilyInstance>, ItemInJoinVm>();

            for (int i = 0; i < beams.Count; i++)
            {
                int idx = -1;
                for (int j = 0; j < customConnection.Definition.Items.Count; j++)
                {
                    bool found = false;
                    for (int a = 0; a < customConnection.Definition.Items[j].JoinItemDefinition.Count; a++)
                    {
                        idx++;
                        if (idx == i)
                        {
                            bindBeams.Add(beams[i].GetAllBeams(doc), customConnection.Definition.Items[j].JoinItemDefinition);
                            found = true;
                            break;
                        }

                    }
                    if (found)
                    {
                        break;
                    }
                }
            }

            return bindBeams;
        }
        /// <summary>
        /// Same slot walk. For each bound beam it returns the first instance from GetAllBeams (null
        /// when there is none), paired with the beam and its item definition, in beam order.
        /// </summary>
        public static List<Tuple<FamilyInstance, Tuple<FramingBeam, ItemInJoinVm>>> BindBeamsToCustomJoinItems(List<FramingBeam> beams, CustomConnectionBase customConnection, Document doc)
        {
            List<Tuple<FamilyInstance, Tuple<FramingBeam, ItemInJoinVm>>> bindBeams = new List<Tuple<FamilyInstance, Tuple<FramingBeam, ItemInJoinVm>>>();

            for (int i = 0; i < beams.Count; i++)
            {
                int idx = -1;
                for (int j = 0; j < customConnection.Definition.Items.Count; j++)
                {
                    bool found = false;
                    for (int a = 0; a < customConnection.Definition.Items[j].JoinItemDefinition.Count; a++)
                    {
                        idx++;
                        if (idx == i)
                        {
                            FamilyInstance firstBeam = beams[i].GetAllBeams(doc).FirstOrDefault();
                            bindBeams.Add(new Tuple<FamilyInstance, Tuple<FramingBeam, ItemInJoinVm>>(firstBeam, new Tuple<FramingBeam, ItemInJoinVm>(beams[i], customConnection.Definition.Items[j].JoinItemDefinition)));
                            found = true;
                            break;
                        }

                    }
                    if (found)
                    {
                        break;
                    }
                }
            }

            return bindBeams;
        }
        /// <summary>
        /// Same slot walk, producing ordered (definition, beam) pairs that the grouping methods
        /// below consume. Beams past the total slot count are dropped, and doc is not used.
        /// </summary>
        public static List<Tuple<ItemInJoinVm, FramingBeam>> BindBeamsToCustomJoinItemzzzs(List<FramingBeam> beams, CustomConnectionBase customConnection, Document doc)
        {
            List<Tuple<ItemInJoinVm, FramingBeam>> listOfItems = new List<Tuple<ItemInJoinVm, FramingBeam>>();

            for (int i = 0; i < beams.Count; i++)
            {
                int idx = -1;
                for (int j = 0; j < customConnection.Definition.Items.Count; j++)
                {
                    bool found = false;
                    for (int a = 0; a < customConnection.Definition.Items[j].JoinItemDefinition.Count; a++)
                    {
                        idx++;
                        if (idx == i)
                        {
                            listOfItems.Add(new Tuple<ItemInJoinVm, FramingBeam>(customConnection.Definition.Items[j].JoinItemDefinition, beams[i]));
                            found = true;
                            break;
                        }

                    }
                    if (found)
                    {
                        break;
                    }
                }
            }

            return listOfItems;
        }
        /// <summary>
        /// Groups the bound beams into rows and returns each row number with, per beam, the list
        /// from GetBeamAndSplittedBeams including split parts.
        /// </summary>
        public static List<Tuple<int, List<List<FamilyInstance>>>> BindToInRows(List<FramingBeam> beams, CustomConnectionBase customConnection, Document doc)
        {
            Dictionary<int, List<List<FamilyInstance>>> beamsInRows = new Dictionary<int, List<List<FamilyInstance>>>();
            try
            {
                List<Tuple<ItemInJoinVm, FramingBeam>> listOfItems = BindBeamsToCustomJoinItemzzzs(beams, customConnection, doc);

                // Starts at -1 so the first slot that opens a row gets row 0. If the first pair is
                // JoinWithPrevious, it lands in row -1.
                int row = -1;

                for (int i = 0; i < listOfItems.Count; i++)
                {
                    // Alignment types [other, JoinWithPrevious, other] give rows 0, 0, 1.
                    if (listOfItems[i].Item1.AllignType != JoinItemAllignType.JoinWithPrevious)
                    {
                        row++;
                    }

                    if (!beamsInRows.ContainsKey(row))
                    {
                        beamsInRows.Add(row, new List<List<FamilyInstance>>());
                    }
                    beamsInRows[row].Add(listOfItems[i].Item2.GetBeamAndSplittedBeams(doc, true));
                }


            }
            catch (Exception e)
            {

            }


            return beamsInRows.Select(kvp => new Tuple<int, List<List<FamilyInstance>>>(kvp.Key, kvp.Value)).ToList();
        }
        /// <summary>
        /// Same row grouping, but each entry stores the beam with its flat position in the pair
        /// list as plate number. In the example above, row 0 holds plates 0 and 1 and row 1 holds
        /// plate 2.
        /// </summary>
        public static Dictionary<int, List<PlateNumberAndItem<FramingBeam>>> BindRowNumbersToFramingBeams(List<FramingBeam> beams, CustomConnectionBase customConnection, Document doc)
        {
            Dictionary<int, List<PlateNumberAndItem<FramingBeam>>> beamsInRows = new Dictionary<int, List<PlateNumberAndItem<FramingBeam>>>();
            try
            {
                List<Tuple<ItemInJoinVm, FramingBeam>> listOfItems = BindBeamsToCustomJoinItemzzzs(beams, customConnection, doc);

                int row = -1;

                for (int i = 0; i < listOfItems.Count; i++)
                {
                    if (listOfItems[i].Item1.AllignType != JoinItemAllignType.JoinWithPrevious)
                    {
                        row++;
                    }

                    if (!beamsInRows.ContainsKey(row))
                    {
                        beamsInRows.Add(row, new List<PlateNumberAndItem<FramingBeam>>());
                    }
                    beamsInRows[row].Add(new PlateNumberAndItem<FramingBeam>(i, listOfItems[i].Item2));
                }


            }
            catch (Exception e)
            {

            }


            return beamsInRows;
        }

        /// <summary>
        /// Groups consecutive pairs that share an equal definition into one data-grid row, so each
        /// item's slots normally collapse into a single row, unlike the alignment-based rows above.
        /// A null beam list yields an empty result.
        /// </summary>
        public static List<PlateNumberAndItem<List<FramingBeam>>> BindDataGridRowsToFramingBeams(List<FramingBeam> beams, CustomConnectionBase customConnection, Document doc)
        {
            List<PlateNumberAndItem<List<FramingBeam>>> beamsInRows = new List<PlateNumberAndItem<List<FramingBeam>>>();
            try
            {
                if (beams != null)
                {
                    List<Tuple<ItemInJoinVm, FramingBeam>> listOfItems = BindBeamsToCustomJoinItemzzzs(beams, customConnection, doc);

                    int currentDataGridRow = -1;

                    for (int i = 0; i < listOfItems.Count; i++)
                    {
                        // Item counts 2 and 3 give grid rows 0, 0, 1, 1, 1.
                        if (i == 0 || !listOfItems[i].Item1.Equals(listOfItems[i-1].Item1))
                        {
                            currentDataGridRow++;
                        }

                        // Row numbers only grow and each new entry takes the current number, so a
                        // match is always the current row's entry.
                        PlateNumberAndItem<List<FramingBeam>> plateNumberAndItem = beamsInRows.Find(x => x.PlateNumber == currentDataGridRow);
                        if (plateNumberAndItem != null)
                        {
                            plateNumberAndItem.Item.Add(listOfItems[i].Item2);
                        }
                        else
                        {
                            beamsInRows.Add(new PlateNumberAndItem<List<FramingBeam>>(currentDataGridRow,
                                new List<FramingBeam>{listOfItems[i].Item2}));
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }


            return beamsInRows;
        }

        /// <summary>
        /// Counts rows from the definition alone: every slot of an item not aligned
        /// JoinWithPrevious opens a row. The result is therefore the sum of Count over those items,
        /// e.g. counts 2 (other) and 3 (JoinWithPrevious) give 2. This equals the row count of
        /// BindToInRows when beams fill all slots and the first item is not JoinWithPrevious.
        /// </summary>
        public static int GetRowCount(CustomConnectionBase customConnection)
        {
            int rowCount = 0;
            try
            {
                foreach (CustomJoinItemWithType item in customConnection.Definition.Items)
                {
                    if (item.JoinItemDefinition.Count > 0)
                    {
                        for (int i = 0; i < item.JoinItemDefinition.Count; i++)
                        {
                            // The test does not depend on i, so each item adds either its whole
                            // Count or nothing.
                            if (item.JoinItemDefinition.AllignType != JoinItemAllignType.JoinWithPrevious)
                            {
                                rowCount++;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }

            return rowCount;
        }
    }
    /// <summary>
    /// Mutable pair of a number and a value; the binder uses the number as a plate position or a
    /// data-grid row index.
    /// </summary>
    public class PlateNumberAndItem<T>
    {
        public int PlateNumber;
        public T Item;

        public PlateNumberAndItem(int plateNumber, T item)
        {
            PlateNumber = plateNumber;
            Item = item;
        }
    }
}
