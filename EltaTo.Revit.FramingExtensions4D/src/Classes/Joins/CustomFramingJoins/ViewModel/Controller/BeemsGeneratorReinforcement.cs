/*
 * Builds the same grid drawing records as BeamsGenerator, but from a whole CustomJoinVm. When the
 * join is in the wall-reinforcement environment, each member is drawn as a red circle instead of a
 * polygon, and two-member groups are reshaped by their rotated position. Spacing is scaled the
 * same way, so the largest spacing becomes 30 units. Rotate90 is copied as is, with no inverse
 * option. Exceptions inside the loop are swallowed and the records built so far are returned.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Utilities;
using EltaTo.Wpf.Extensions.ObservableCollections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel.Controller
{
    public class BeemsGeneratorReinforcement
    {
        /// <summary>
        /// join.Items is read before the try block, so a null join throws to the caller, while a
        /// null or empty Items list yields an empty result.
        /// </summary>
        internal List<BeamItemOnGrid> Generate(CustomJoinVm join)
        {
            var customJoin = join.Items;
            List<BeamItemOnGrid> result = new List<BeamItemOnGrid>();
            try
            {
                if (customJoin != null && customJoin.Any())
                {
                    double spacingProportion = 1;
                    double maxSpacing = customJoin.Max(x => x.Spacing);
                    double minSpacing = customJoin.Min(x => x.Spacing);
                    if (!maxSpacing.IsDoublesEqual(0))
                    {
                        // Example: spacings 15 and 30 give a proportion of 1, so the scaled
                        // spacings are 15 and 30. When the maximum is zero, the proportion stays
                        // 1.
                        spacingProportion = 30 / maxSpacing;
                    }
                    foreach (var item in customJoin)
                    {
                        // Each item gets its own GUID, so its expanded members share one GroupUid.
                        var uid = Guid.NewGuid().ToString();
                        for (int i = 0; i < item.Count; i++)
                        {
                            double spacingInsideGroup = 0;
                            var allignType = JoinItemAllignType.None;

                            if (i == 0)//only for the first member in multiple count join
                            {
                                spacingInsideGroup = item.Spacing;
                                allignType = item.AllignType;
                            }

                            //for item2group if rotate position is fixed by group we need only 1 item instead of 2
                            if (join.IsWallReinforcementEnviroment)
                            {
                                // The circle record sets no Poly and leaves IsSelectedInUI at its
                                // default, so selection is not shown in this mode.
                                var beam = new BeamItemOnGrid()
                                {
                                    Round = new System.Windows.Shapes.Ellipse() { Width = 40, Height = 40, Fill = Brushes.Red, Margin = new System.Windows.Thickness() { Left=20, Top = 20, Right = 20,Bottom=20 } },
                                    Width = 50,
                                    Height = 200,
                                    Rotate90 = item.Rotate90,
                                    Rotate180 = item.Rotate180,
                                    Spacing = spacingInsideGroup * spacingProportion,
                                    GroupSpacing = item.Spacing * spacingProportion,
                                    GroupUid = uid,
                                    Position = item.Position,
                                    RotatedPosition = item.RotatedPosition,
                                    AllignType = allignType,
                                    IndexInGroup = i,
                                    TotalCountInGroup = item.Count,
                                };
                                
                                //set position per single item in uigroup
                                if (beam.TotalCountInGroup == 2)
                                {
                                    // A two-member group at Undefined or Internal is split into
                                    // one External and one Internal circle. Example: Count 2 at
                                    // Internal gives an External record for i 0 and an Internal
                                    // record for i 1. Each record is added here, and continue
                                    // skips the checks below so it is not added twice.
                                    if (beam.RotatedPosition == JoinItemRotatedPositionType.Undefined || beam.RotatedPosition == JoinItemRotatedPositionType.Internal)
                                    {
                                        if (i == 0)
                                        {
                                            beam.RotatedPosition = JoinItemRotatedPositionType.External;
                                        }
                                        else
                                        {
                                            beam.RotatedPosition = JoinItemRotatedPositionType.Internal;
                                        }
                                        result.Add(beam);
                                        continue;
                                    }
                                }
                                // A two-member group at Center is drawn as one circle: only i 0 is
                                // kept, with TotalCountInGroup lowered to 1, and i 1 is dropped.
                                // Two-member groups at External fall to the else branch and keep
                                // both members at External.
                                if (beam.TotalCountInGroup == 2 && beam.RotatedPosition == JoinItemRotatedPositionType.Center)
                                {
                                    if (i == 0)
                                    {
                                        beam.TotalCountInGroup = 1;
                                        result.Add(beam);
                                    }
                                }
                                else
                                {
                                    result.Add(beam);
                                }
                            }
                            else
                            {
                                // Outside the reinforcement environment each member gets the
                                // standard polygon, coloured by the item's selection state, as in
                                // BeamsGenerator.
                                var beam = new BeamItemOnGrid()
                                {
                                    Poly = PolygonGenerator.GenrateStandartPolygon(item.IsSelectedInUI),
                                    Width = 50,
                                    Height = 200,
                                    Rotate90 = item.Rotate90,
                                    Rotate180 = item.Rotate180,
                                    Spacing = spacingInsideGroup * spacingProportion,
                                    GroupSpacing = item.Spacing * spacingProportion,
                                    GroupUid = uid,
                                    Position = item.Position,
                                    RotatedPosition = item.RotatedPosition,
                                    AllignType = allignType,
                                    IndexInGroup = i,
                                    TotalCountInGroup = item.Count,
                                    IsSelectedInUI = item.IsSelectedInUI
                                };
                                result.Add(beam);
                            }

                        }

                    }
                }
            }
            catch { }
            return result;
        }



    }
}
