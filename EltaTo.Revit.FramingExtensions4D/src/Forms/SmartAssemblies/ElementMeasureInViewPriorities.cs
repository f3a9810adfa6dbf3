/*
 * Turns an ordered list of three dimension positions (sides, front, back) into the priority lists
 * that the drawing code uses; each position carries a create flag and a join flag. The order of
 * Priorities is the output order. Both conversion methods walk the list and emit, for each
 * position, either its own entries or a combined entry when joining applies, then drop entries
 * whose Item repeats. ToSidesPriority yields on/off items for text-note positions, and
 * ToCutSortPriority pairs each position with a flag set of the positions listed ahead of it.
 * Front, Back and Side read single create flags and fall back to true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies;

public class ElementMeasureInViewPriorities
{
   
    /// <summary>
    /// Order is significant: list position decides the output order in both conversion methods and
    /// feeds the IndexOf comparisons in ToSidesPriority. Both methods expect one item per
    /// DimensionElementsInViewPosition. If the Front, Back or Sides item is missing, FirstOrDefault
    /// returns null and the conversion throws NullReferenceException.
    /// </summary>
    public ObservableCollectionWithItemChangeEvent<DimensionSideAndJoinBetweenItem> Priorities
    {
        get;
        set;
    }


    /// <summary>
    /// Leaves Priorities null until it is assigned; until then Front, Back and Side return true and
    /// both conversion methods throw.
    /// </summary>
    public ElementMeasureInViewPriorities()
    {
    }



    /// <summary>
    /// Builds the default list from older visibility flags. A null argument means every position
    /// creates dimensions, and joining starts off for all three.
    /// </summary>
    public ElementMeasureInViewPriorities(VisibilityVM obsoleteSettings)
    {
        var front = true;
        var side = true;
        var back = true;

        if (obsoleteSettings != null)
        {
            front = obsoleteSettings.Front;
            side = obsoleteSettings.Side;
            back = obsoleteSettings.Back;
        }

        // Sides is placed first, so with these defaults the side entries come before the front and
        // back entries in both conversion outputs.
        Priorities = new ObservableCollectionWithItemChangeEvent<DimensionSideAndJoinBetweenItem>
        {
            new DimensionSideAndJoinBetweenItem
            {
                CreateDimensions = side,
                JoinDimensionsBetweenPositions = false,
                Position = DimensionElementsInViewPosition.Sides
            },

            new DimensionSideAndJoinBetweenItem
            {
                CreateDimensions = front,
                JoinDimensionsBetweenPositions = false,
                Position = DimensionElementsInViewPosition.Front
            },
            
            new DimensionSideAndJoinBetweenItem
            {
                CreateDimensions = back,
                JoinDimensionsBetweenPositions = false,
                Position = DimensionElementsInViewPosition.Back
            },
        };
    }

  



    /// <summary>
    /// joinSideCutsTogether is a further gate on side joining, on top of the Sides item's own join
    /// and create flags; isLeftRightMode only reorders the four separate side items. Example with
    /// the default list (Sides, Front, Back, all creating, none joined): the result is
    /// SideCenterLeft, SideCenterRight, SideCenterTotal, SideTop, SideCenterLeftToFront,
    /// SideCenterRightToFront. That is six entries numbered 1, 2, 3, 4, 1, 2.
    /// </summary>
    public List<PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType>> ToSidesPriority(bool joinSideCutsTogether,bool isLeftRightMode = false)
    {
      
        var result = new List<PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType>>();

        var frontItem = Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Front);
      
        var backItem  = Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Back);
      
        var sidesItem = Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Sides);


        // Front maps to the left-to-front position and Back to the right-to-front one; each entry
        // is on only when its own item creates dimensions.
        var leftFrontSide    = new PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType>(1, WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront , frontItem.CreateDimensions);
        var rightFrontSide   = new PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType>(2, WorkshopDrawings.TextNote.PositionType.SideCenterRightToFront , backItem.CreateDimensions);
        PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType> sideBothFrontSideAndJoined = null;

        // All four separate side entries share the Sides create flag.
        var leftRight = new List<PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType>>
        {
            new PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType>(1, WorkshopDrawings.TextNote.PositionType.SideCenterLeft , sidesItem.CreateDimensions),
            new PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType>(2, WorkshopDrawings.TextNote.PositionType.SideCenterRight , sidesItem.CreateDimensions),
            new PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType>(3, WorkshopDrawings.TextNote.PositionType.SideCenterTotal , sidesItem.CreateDimensions),

            new PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType>(4, WorkshopDrawings.TextNote.PositionType.SideTop      , sidesItem.CreateDimensions),
        };

        // Left-right mode puts total and top ahead of left and right. Each number stays attached
        // to its position, so only the list order changes.
        if (isLeftRightMode)
        {
            leftRight = new List<PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType>>
            {
                new PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType>(3, WorkshopDrawings.TextNote.PositionType.SideCenterTotal , sidesItem.CreateDimensions),
                new PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType>(4, WorkshopDrawings.TextNote.PositionType.SideTop  , sidesItem.CreateDimensions),

                new PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType>(1, WorkshopDrawings.TextNote.PositionType.SideCenterLeft , sidesItem.CreateDimensions),
                new PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType>(2, WorkshopDrawings.TextNote.PositionType.SideCenterRight , sidesItem.CreateDimensions),

            }; 
        }
        
        // When front and back are both joined and creating, one shared object carries both flags.
        // The Front and Back slots then hold the same Item, and deduplication leaves a single
        // entry.
        if (frontItem.JoinDimensionsBetweenPositions &&
            frontItem.CreateDimensions &&
            backItem.JoinDimensionsBetweenPositions &&
            backItem.CreateDimensions)
        {
           
            leftFrontSide = rightFrontSide =  new PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType>(1, WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront | WorkshopDrawings.TextNote.PositionType.SideCenterRightToFront, true);
        }

        // Side joining needs all three conditions. Otherwise sideBothFrontSideAndJoined stays null
        // and the four separate side entries are emitted.
        if ((sidesItem.JoinDimensionsBetweenPositions &&
             sidesItem.CreateDimensions)
            &&
            joinSideCutsTogether)
        {
            // ORs the Item flags of all four side positions into one value. Because OR ignores
            // order, left-right mode gives the same combined value. leftRight always has four
            // entries here, so FirstOrDefault does not yield null.
            var itemSubtractValue = leftRight.FirstOrDefault().Item;
            
            foreach (var pr in leftRight.Skip(1))
            {
                itemSubtractValue|= pr.Item;
            }

            // Example: sides and front joined and creating, back not joined. The Sides and Front
            // slots both receive the combined item, Back adds SideCenterRightToFront, and after
            // deduplication the result has two entries.
            sideBothFrontSideAndJoined = new PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType>(1, itemSubtractValue, true);

            // When front or back is also joined and creating, its flag is merged into the combined
            // side item. The matching front or back slot then points at that same object, so it
            // appears only once after deduplication.
            if (frontItem.JoinDimensionsBetweenPositions &&
                frontItem.CreateDimensions &&
                backItem.JoinDimensionsBetweenPositions &&
                backItem.CreateDimensions)
            {
                sideBothFrontSideAndJoined = leftFrontSide = rightFrontSide = sideBothFrontSideAndJoined = new PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType>(1, WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront | WorkshopDrawings.TextNote.PositionType.SideCenterRightToFront | itemSubtractValue, true);
            }
            else if (frontItem.JoinDimensionsBetweenPositions &&
                     frontItem.CreateDimensions)
            {
                if (Priorities.IndexOf(frontItem) < Priorities.IndexOf(sidesItem))
                {
                    leftFrontSide = sideBothFrontSideAndJoined = new PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType>(1, WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront | itemSubtractValue, true);
                }
                else
                {
                    leftFrontSide = sideBothFrontSideAndJoined = new PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType>(1, itemSubtractValue | WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront, true);
                }
            }
            else if (backItem.JoinDimensionsBetweenPositions &&
                     backItem.CreateDimensions)
            {
                if (Priorities.IndexOf(backItem) < Priorities.IndexOf(sidesItem))
                {
                    rightFrontSide = sideBothFrontSideAndJoined = new PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType>(1, WorkshopDrawings.TextNote.PositionType.SideCenterRightToFront | itemSubtractValue, true);
                }
                else
                {
                    rightFrontSide = sideBothFrontSideAndJoined = new PriorityItemOnOff<WorkshopDrawings.TextNote.PositionType>(1, itemSubtractValue | WorkshopDrawings.TextNote.PositionType.SideCenterRightToFront  , true);
                }
               
            }
           
        }

        // Emits entries in the order of Priorities; a position with no matching case adds nothing.
        foreach (var priorityOrderedItem in Priorities)
        {
            switch (priorityOrderedItem.Position)
            {
                case DimensionElementsInViewPosition.Sides:

                    // Once the side cuts are joined, the single combined item replaces the four
                    // separate side items.
                    if (sideBothFrontSideAndJoined != null)
                    {
                        result.Add(sideBothFrontSideAndJoined);
                    }
                    else
                    {
                        result.AddRange(leftRight);
                    }
                    break;
                case DimensionElementsInViewPosition.Front:
                    result.Add(leftFrontSide);
                    
                    break;
                case DimensionElementsInViewPosition.Back:
                    result.Add(rightFrontSide);
              
                    break;
            }
        }

        // Removes entries whose Item repeats, which collapses slots that share a combined item. In
        // the default example, joining front and back gives five entries instead of six.
        result = result.DistinctByExt(x => x.Item).ToList();

        return result;
    }


    /// <summary>
    /// Follows the same walk as ToSidesPriority, but each entry pairs a position flag with a second
    /// flag set. Joining here depends only on the join flags: CreateDimensions and a side-join
    /// switch are not consulted. In the separate entries, the second value is the OR of every
    /// position listed before it. For example, SideCenterLeft carries SideCenterLeftToFront |
    /// SideCenterRightToFront | SideCenterRight.
    /// </summary>
    public List<PriorityItem<CutSorterConfigItem>> ToCutSortPriority(bool isLeftRightMode = false)
    {

        var result = new List<PriorityItem<CutSorterConfigItem>>();

        var frontItem = Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Front);
        
        var backItem  = Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Back);
        
        var sidesItem = Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Sides);


        // SideCenterLeftToFront has nothing ahead of it (0), and SideCenterRightToFront has only
        // SideCenterLeftToFront ahead.
        var leftFrontSide    = new PriorityItem<CutSorterConfigItem>(1, new CutSorterConfigItem(WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront , 0));
        var rightFrontSide   = new PriorityItem<CutSorterConfigItem>(2, new CutSorterConfigItem(WorkshopDrawings.TextNote.PositionType.SideCenterRightToFront , WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront));
        PriorityItem<CutSorterConfigItem> sideBothFrontSideAndJoined = null;

       

        var leftRight = new List<PriorityItem<CutSorterConfigItem>>
        {
            new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(WorkshopDrawings.TextNote.PositionType.SideCenterRight , WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront | WorkshopDrawings.TextNote.PositionType.SideCenterRightToFront)),
            new PriorityItem<CutSorterConfigItem>(4, new CutSorterConfigItem(WorkshopDrawings.TextNote.PositionType.SideCenterLeft , WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront | WorkshopDrawings.TextNote.PositionType.SideCenterRightToFront | WorkshopDrawings.TextNote.PositionType.SideCenterRight)),
            new PriorityItem<CutSorterConfigItem>(5, new CutSorterConfigItem(WorkshopDrawings.TextNote.PositionType.SideCenterTotal , WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront | WorkshopDrawings.TextNote.PositionType.SideCenterRightToFront | WorkshopDrawings.TextNote.PositionType.SideCenterRight | WorkshopDrawings.TextNote.PositionType.SideCenterLeft)),

            new PriorityItem<CutSorterConfigItem>(6, new CutSorterConfigItem(WorkshopDrawings.TextNote.PositionType.SideTop      , WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront | WorkshopDrawings.TextNote.PositionType.SideCenterRightToFront | WorkshopDrawings.TextNote.PositionType.SideCenterRight | WorkshopDrawings.TextNote.PositionType.SideCenterLeft | WorkshopDrawings.TextNote.PositionType.SideCenterTotal)),
        };

        // Left-right mode reorders the side positions and rebuilds each second value to match the
        // new order. SideCenterTotal now follows only the two front positions, and SideCenterLeft
        // comes last.
        if (isLeftRightMode)
        {
            leftRight = new List<PriorityItem<CutSorterConfigItem>>
            {
                new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(WorkshopDrawings.TextNote.PositionType.SideCenterTotal , WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront | WorkshopDrawings.TextNote.PositionType.SideCenterRightToFront)),
                new PriorityItem<CutSorterConfigItem>(4, new CutSorterConfigItem(WorkshopDrawings.TextNote.PositionType.SideTop  , WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront | WorkshopDrawings.TextNote.PositionType.SideCenterRightToFront | WorkshopDrawings.TextNote.PositionType.SideCenterTotal)),

                new PriorityItem<CutSorterConfigItem>(5, new CutSorterConfigItem(WorkshopDrawings.TextNote.PositionType.SideCenterRight , WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront | WorkshopDrawings.TextNote.PositionType.SideCenterRightToFront | WorkshopDrawings.TextNote.PositionType.SideCenterTotal | WorkshopDrawings.TextNote.PositionType.SideTop)),
                new PriorityItem<CutSorterConfigItem>(6, new CutSorterConfigItem(WorkshopDrawings.TextNote.PositionType.SideCenterLeft , WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront | WorkshopDrawings.TextNote.PositionType.SideCenterRightToFront | WorkshopDrawings.TextNote.PositionType.SideCenterTotal | WorkshopDrawings.TextNote.PositionType.SideTop | WorkshopDrawings.TextNote.PositionType.SideCenterRight)),
            }; 
        }

        // When front and back are both joined, one entry with priority 1 holds both front
        // positions and has nothing ahead of it.
        if (frontItem.JoinDimensionsBetweenPositions &&
            backItem.JoinDimensionsBetweenPositions)
        {
            leftFrontSide = rightFrontSide = new PriorityItem<CutSorterConfigItem>(1, new CutSorterConfigItem(WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront | WorkshopDrawings.TextNote.PositionType.SideCenterRightToFront, 0));
        }

        // Side join merges all four side positions into one entry with priority 3, with the two
        // front positions ahead of it. If only front or only back is also joined, that front
        // position moves into this entry, the other front position becomes its second value, and
        // the matching slot reuses the same object. With both joined, everything becomes one entry
        // whose second value is 0.
        if (sidesItem.JoinDimensionsBetweenPositions)
        {
            sideBothFrontSideAndJoined = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(WorkshopDrawings.TextNote.PositionType.SideTop | WorkshopDrawings.TextNote.PositionType.SideCenterTotal | WorkshopDrawings.TextNote.PositionType.SideCenterLeft | WorkshopDrawings.TextNote.PositionType.SideCenterRight , WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront | WorkshopDrawings.TextNote.PositionType.SideCenterRightToFront));
            if (frontItem.JoinDimensionsBetweenPositions &&
                backItem.JoinDimensionsBetweenPositions)
            {
                sideBothFrontSideAndJoined = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(WorkshopDrawings.TextNote.PositionType.SideCenterRight | WorkshopDrawings.TextNote.PositionType.SideCenterLeft | WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront | WorkshopDrawings.TextNote.PositionType.SideCenterRightToFront | WorkshopDrawings.TextNote.PositionType.SideCenterTotal | WorkshopDrawings.TextNote.PositionType.SideTop, 0));
                leftFrontSide = rightFrontSide = sideBothFrontSideAndJoined;
            }
            else  if (frontItem.JoinDimensionsBetweenPositions)
            {
                sideBothFrontSideAndJoined = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront | WorkshopDrawings.TextNote.PositionType.SideTop | WorkshopDrawings.TextNote.PositionType.SideCenterTotal | WorkshopDrawings.TextNote.PositionType.SideCenterLeft | WorkshopDrawings.TextNote.PositionType.SideCenterRight , WorkshopDrawings.TextNote.PositionType.SideCenterRightToFront));
                if (isLeftRightMode)
                {
                    sideBothFrontSideAndJoined = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront | WorkshopDrawings.TextNote.PositionType.SideTop | WorkshopDrawings.TextNote.PositionType.SideCenterTotal | WorkshopDrawings.TextNote.PositionType.SideCenterLeft | WorkshopDrawings.TextNote.PositionType.SideCenterRight , WorkshopDrawings.TextNote.PositionType.SideCenterRightToFront));
                }
                leftFrontSide = sideBothFrontSideAndJoined;
            }
            else if (backItem.JoinDimensionsBetweenPositions)
            {
                sideBothFrontSideAndJoined = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(WorkshopDrawings.TextNote.PositionType.SideCenterRightToFront | WorkshopDrawings.TextNote.PositionType.SideTop | WorkshopDrawings.TextNote.PositionType.SideCenterTotal | WorkshopDrawings.TextNote.PositionType.SideCenterLeft | WorkshopDrawings.TextNote.PositionType.SideCenterRight , WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront));
                if (isLeftRightMode)
                {
                    sideBothFrontSideAndJoined = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(WorkshopDrawings.TextNote.PositionType.SideCenterRightToFront | WorkshopDrawings.TextNote.PositionType.SideTop | WorkshopDrawings.TextNote.PositionType.SideCenterTotal | WorkshopDrawings.TextNote.PositionType.SideCenterLeft | WorkshopDrawings.TextNote.PositionType.SideCenterRight , WorkshopDrawings.TextNote.PositionType.SideCenterLeftToFront));
                }
                
                rightFrontSide = sideBothFrontSideAndJoined;
            }
            
        }
       

        // Sides adds the combined entry or the four separate ones; Front and Back add their slots,
        // in the order of Priorities.
        foreach (var priorityOrderedItem in Priorities)
        {
            switch (priorityOrderedItem.Position)
            {
                case DimensionElementsInViewPosition.Sides:

                    if (sideBothFrontSideAndJoined != null)
                    {
                        result.Add(sideBothFrontSideAndJoined);
                    }
                    else
                    {
                        result.AddRange(leftRight);
                    }
                    
                   
                    break;
                case DimensionElementsInViewPosition.Front:

                    result.Add(leftFrontSide);

                    break;
                case DimensionElementsInViewPosition.Back:
                    result.Add(rightFrontSide);


                    break;
            }
        }

        // Deduplicates by Item using CutSorterConfigItemComparer, so shared combined entries
        // appear once; equality is whatever that comparer defines.
        result = result.DistinctByExt(x => x.Item, (IEqualityComparer<CutSorterConfigItem>) new CutSorterConfigItemComparer()).ToList();

        return result;
    }


   

    /// <summary>
    /// Reads the Front create flag. If Priorities is null or has no Front item, the lookup throws
    /// and the catch falls back to true, matching the constructor's default.
    /// </summary>
    public bool Front()
    {
        try
        {
            return Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Front).CreateDimensions;
        }
        catch
        {
        }

        return true;
    }

    /// <summary>
    /// Same fallback as Front, applied to the Back item.
    /// </summary>
    public bool Back()
    {
        try
        {
            return Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Back).CreateDimensions;
        }
        catch
        {
        }

        return true;
    }

    /// <summary>
    /// Same fallback as Front, applied to the Sides item.
    /// </summary>
    public bool Side()
    {
        try
        {
            return Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Sides).CreateDimensions;
        }
        catch
        {
        }
        return true;
    }
}
