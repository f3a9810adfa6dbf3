/*
 * Narrows the full list of alignment members to those allowed for one join item, based on where
 * the item sits in the join's item list and on its neighbours' positions and alignments. Convert
 * finds the item by reference and asks the three CanHave rules. It then strips the disallowed
 * members with RemoveValues and writes a replacement alignment back to both the item and the
 * ComboBox when the current one was removed. Because of that write-back, the multi-binding has to
 * supply the ComboBox itself among its values. As a MarkupExtension, the converter can be declared
 * inline in XAML.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Wpf.Extensions.ObservableCollections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    /// <summary>
    /// Filters the alignment choices for one join item's combo box. As a side effect it corrects
    /// the item's current alignment, and the combo box's selection, when that alignment is no
    /// longer allowed.
    /// </summary>
    public class AllignTypeMultiBindingConverter : System.Windows.Markup.MarkupExtension, IMultiValueConverter
    {
        /// <summary>
        /// Expected values: [0] all members, [1] the row item, [2] the join definition, [4] the
        /// ComboBox. Any cast or index failure falls back to returning the unfiltered list.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // ToList makes a new list, so the removals below never touch the array in
                // values[0]. If that array is null or of another type, the call throws and the
                // catch hands back values[0] unchanged.
                var allAllignTypes = (values[0] as Wpf.Extensions.Enums.EnumerationMember[]).ToList();
                var joinDefinition = values[2] as CustomConnectionBaseBase;
                var currentItem = values[1] as CustomJoinItemWithType; //DataContext of RowDefinition
                // Stays -1 when the row item is not in the join's list. The filtering and
                // corrections are then skipped, and all members are returned.
                int currentIndex = -1;
                // The item is found by reference, so an equal copy is not matched and the list is
                // left unfiltered.
                for (int i = 0; i < joinDefinition.Items.Count; i++)
                {
                    if(ReferenceEquals(joinDefinition.Items[i], currentItem))
                    {
                        currentIndex = i;
                        break;
                    }
                }
                if (currentIndex != -1)
                {
                    List<JoinItemAllignType> removeItems = new List<JoinItemAllignType>();
                    // Example: items [0] Head, [1] Head, [2] non-Head. For index 1 canHaveNone is
                    // false (Head, not first), canHaveAttachToPrevious is true (Head) and
                    // canHaveAttachToNext is true (the next item is not Head).
                    var canHaveNone = CanHaveNone(joinDefinition.Items, currentIndex);
                    var canHaveAttachToPrevious = CanHaveAttachToPrevious(joinDefinition.Items, currentIndex);
                    var canHaveAttachToNext = CanHaveAttachToNext(joinDefinition.Items, currentIndex);
                    // The two core-join members are offered only for butt L and L connection
                    // types.
                    var specialJoins = joinDefinition.Identity.ConnectionType.IsButtLJoin() || joinDefinition.Identity.ConnectionType.IsLJoin();
                    if (!canHaveAttachToNext)
                    {
                        removeItems.Add(JoinItemAllignType.AttachToNext);
                    }
                    if (!canHaveAttachToPrevious)
                    {
                        removeItems.Add(JoinItemAllignType.AttachToPrevious);
                        // JoinWithPrevious needs an earlier item just as AttachToPrevious does, so
                        // both are removed together.
                        removeItems.Add(JoinItemAllignType.JoinWithPrevious);
                    }
                    if (!CanHaveNone(joinDefinition.Items, currentIndex))
                    {
                        removeItems.Add(JoinItemAllignType.None);
                    }

                    if (!specialJoins)
                    {
                        removeItems.Add(JoinItemAllignType.JoinCoreInside);
                        removeItems.Add(JoinItemAllignType.JoinWithCoreOutside);
                    }

                    RemoveValues(allAllignTypes, removeItems);

                    // A direct cast: if values[4] is missing or not a ComboBox, the exception
                    // skips all corrections and the catch returns the unfiltered members.
                    var cb = (ComboBox)values[4];
                    // The corrections run in a fixed order: None, then AttachToNext, then
                    // previous-based types. A value fixed by one step is checked again by the
                    // later ones.
                    if (!canHaveNone)
                    {
                        if (currentItem.JoinItemDefinition.AllignType == JoinItemAllignType.None)
                        {
                            // When neither neighbour-based type is allowed either, the item keeps
                            // None.
                            if (canHaveAttachToPrevious)
                            {
                                currentItem.JoinItemDefinition.AllignType = JoinItemAllignType.AttachToPrevious;
                                cb.SelectedValue = JoinItemAllignType.AttachToPrevious;
                            }
                            else if (canHaveAttachToNext)
                            {
                                currentItem.JoinItemDefinition.AllignType = JoinItemAllignType.AttachToNext;
                                cb.SelectedValue = JoinItemAllignType.AttachToNext;
                            }
                        }
                    }

                    if (!canHaveAttachToNext)
                    {
                        if (currentItem.JoinItemDefinition.AllignType == JoinItemAllignType.AttachToNext)
                        {
                            // Example: a non-Head last item set to AttachToNext cannot attach to a
                            // next item, but None is allowed, so it becomes None.
                            if (canHaveNone)
                            {
                                currentItem.JoinItemDefinition.AllignType = JoinItemAllignType.None;
                                cb.SelectedValue = JoinItemAllignType.None;
                            }
                            else if (canHaveAttachToPrevious)
                            {
                                currentItem.JoinItemDefinition.AllignType = JoinItemAllignType.AttachToPrevious;
                                cb.SelectedValue = JoinItemAllignType.AttachToPrevious;
                            }
                        }
                    }

                    if (!canHaveAttachToPrevious)
                    {
                        if (currentItem.JoinItemDefinition.AllignType == JoinItemAllignType.JoinWithPrevious || currentItem.JoinItemDefinition.AllignType == JoinItemAllignType.AttachToPrevious)
                        {
                            if (canHaveNone)
                            {
                                currentItem.JoinItemDefinition.AllignType = JoinItemAllignType.None;
                                cb.SelectedValue = JoinItemAllignType.None;
                            }
                            else if (canHaveAttachToNext)
                            {
                                currentItem.JoinItemDefinition.AllignType = JoinItemAllignType.AttachToNext;
                                cb.SelectedValue = JoinItemAllignType.AttachToNext;
                            }
                        }
                    }
                }
                // A new array built from the filtered list. For an item that was not found, it
                // holds every member.
                return allAllignTypes.ToArray();
            }
            catch
            {

            }
            // Reached only after an exception, so the binding still gets the full set of choices.
            return values[0];
        }
        /// <summary>
        /// The first item has nothing before it. A non-Head item needs an earlier item with the
        /// same position.
        /// </summary>
        public static bool CanHaveAttachToPrevious(ObservableCollectionEx<CustomJoinItemWithType> joinDefinitionItems, int currentIndex)
        {
            if (currentIndex == 0)
            {
                return false;
            }
            else if (joinDefinitionItems[currentIndex].JoinItemDefinition.Position == JoinItemPossition.Head)
            {
                return true;
            }
            else
            {
                for (int i = currentIndex - 1; i >= 0; i--)
                {
                    if (joinDefinitionItems[i].JoinItemDefinition.Position == joinDefinitionItems[currentIndex].JoinItemDefinition.Position)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public static bool CanHaveAttachToNext(ObservableCollectionEx<CustomJoinItemWithType> joinDefinitionItems, int currentIndex)
        {
            // The last item has no next neighbour.
            if (currentIndex == joinDefinitionItems.Count - 1)
            {
                return false;
            }
            else if (joinDefinitionItems[currentIndex + 1].JoinItemDefinition.Position == JoinItemPossition.Head && joinDefinitionItems[currentIndex + 1].JoinItemDefinition.Position == JoinItemPossition.Head)
            {
                // A Head next item that already attaches back to this one leaves no room for this
                // item to attach forward.
                if (joinDefinitionItems[currentIndex + 1].JoinItemDefinition.AllignType == JoinItemAllignType.AttachToPrevious || joinDefinitionItems[currentIndex + 1].JoinItemDefinition.AllignType == JoinItemAllignType.JoinWithPrevious)
                {
                    return false;
                }
                else
                {
                    // Recurses through a run of consecutive Head items. Example: [0], [1] Head
                    // AttachToNext, [2] non-Head gives true for index 0 through index 1. If [1]
                    // were Head with None, the result would be false.
                    return joinDefinitionItems[currentIndex + 1].JoinItemDefinition.AllignType == JoinItemAllignType.AttachToNext && CanHaveAttachToNext(joinDefinitionItems, currentIndex + 1);
                }
            }
            // A non-Head next item always accepts an attachment from this one.
            return true;
        }

        /// <summary>
        /// Apart from the first item, Head items must always attach to a neighbour.
        /// </summary>
        public static bool CanHaveNone(ObservableCollectionEx<CustomJoinItemWithType> joinDefinitionItems, int currentIndex)
        {
            if (currentIndex == 0)
            {
                return true;
            }
            else if (joinDefinitionItems[currentIndex].JoinItemDefinition.Position != JoinItemPossition.Head)
            {
                return true;
            }
            // Only a Head item past index 0 reaches here.
            return false;
        }
        static void RemoveValues(List<Wpf.Extensions.Enums.EnumerationMember> allAllignTypes, List<JoinItemAllignType> removeItems)
        {
            // Iterates backwards so that RemoveAt does not skip elements. Members whose values do
            // not parse as alignment types are kept.
            for (int i = allAllignTypes.Count - 1; i >= 0; i--)
            {
                // Enum.TryParse accepts the member's value as either an enum name or a numeric
                // string.
                if (Enum.TryParse(allAllignTypes[i].Value.ToString(), out JoinItemAllignType parseResult))
                {
                    if (removeItems.Contains(parseResult))
                    {
                        allAllignTypes.RemoveAt(i);
                    }
                }
            }
        }
        /// <summary>
        /// The combo box only reads the filtered list, so there is no reverse conversion.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returns this instance, so the XAML markup extension and the converter are the same
            // object.
            return this;
        }
    }
}
