/*
 * Turns the join items of a view model into a flat list of BeamItemOnGrid drawing records for a
 * preview grid, with one record per member as counted by each item's Count. Spacings are rescaled
 * so that the largest spacing in the join maps to 30 drawing units. PolygonGenerator supplies each
 * record's outline polygon, whose shape and fill depend on GLOBAL_STATE.IsSteelTool and on whether
 * the item is selected. Any exception is swallowed, so the caller gets whatever records were built
 * up to that point.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Utilities;
using EltaTo.Wpf.Extensions.ObservableCollections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel.Controller
{
    public class BeamsGenerator
    {
        /// <summary>
        /// Returns an empty list for a null or empty collection. inverseRotate90 flips every item's
        /// Rotate90 flag in the output without touching the items themselves.
        /// </summary>
        internal List<BeamItemOnGrid> Generate(ObservableCollectionEx<ItemInJoinVm> customJoin,bool inverseRotate90 = false)
        {
            List<BeamItemOnGrid> result = new List<BeamItemOnGrid>();
            try
            {
                if (customJoin != null && customJoin.Any())
                {
                    // Proportion stays 1 when the largest spacing is zero, so all-zero spacings
                    // are drawn as zero. Example: spacings 10 and 60 give a maximum of 60, a
                    // proportion of 0.5, and scaled spacings of 5 and 30.
                    double spacingProportion = 1;
                    double maxSpacing = customJoin.Max(x => x.Spacing);
                    double minSpacing = customJoin.Min(x => x.Spacing);
                    if (!maxSpacing.IsDoublesEqual(0))
                    {
                        spacingProportion = 30 / maxSpacing;
                    }
                    foreach (var item in customJoin)
                    {
                        // A single GUID per item, so all members expanded from the same item share
                        // one GroupUid and can be laid out together.
                        var uid = Guid.NewGuid().ToString();
                        for (int i = 0; i < item.Count; i++)
                        {
                            double spacingInsideGroup = 0;
                            var allignType = JoinItemAllignType.None;

                            if (i == 0)//only for the first member in multiple count join
                            {
                                // Later members in the group get 0 spacing and no alignment, but
                                // GroupSpacing below still carries the item's scaled spacing on
                                // every member.
                                spacingInsideGroup = item.Spacing;
                                allignType = item.AllignType;
                            }

                            // Width 50 and Height 200 match the polygon outline's extents (x from
                            // 10 to 60, y from 10 to 210).
                            var beam = new BeamItemOnGrid()
                            {
                                Poly = PolygonGenerator.GenrateStandartPolygon(item.IsSelectedInUI),
                                Width = 50,
                                Height = 200,
                                Rotate90 = GetRotate90(item, inverseRotate90),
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
            catch { }
            return result;
        }

        /// <summary>
        /// Returns the item's Rotate90 flag, negated when inverseRotate90 is set.
        /// </summary>
        private static bool GetRotate90(ItemInJoinVm item, bool inverseRotate90)
        {
            if (inverseRotate90)
            {
                return !item.Rotate90;
            }
            return item.Rotate90;
        }

    }

    public static class PolygonGenerator
    {
        /// <summary>
        /// Default look is a black stroke 1 unit thick with a light gray fill for the steel tool or
        /// a burlywood fill otherwise. Selection overrides this with a stroke 2 units thick and a
        /// steel blue fill.
        /// </summary>
        public static Polygon GenrateStandartPolygon(bool isSelected = false)
        {

            Polygon polygon = new Polygon();

            polygon.StrokeThickness = 1;
            polygon.Stroke = System.Windows.Media.Brushes.Black;

            if (GLOBAL_STATE.IsSteelTool())
            {
                polygon.Fill = System.Windows.Media.Brushes.LightGray;
            }
            else
            {
                polygon.Fill = System.Windows.Media.Brushes.BurlyWood;
            }

            if (isSelected)
            {
                polygon.StrokeThickness = 2;
                polygon.Stroke = System.Windows.Media.Brushes.Black;
                polygon.Fill = System.Windows.Media.Brushes.SteelBlue;
            }

            var points = GetStandartPolygonPoints();


            polygon.Points = new System.Windows.Media.PointCollection(points);

            return polygon;
        }

        /// <summary>
        /// Both outlines stay inside the box from (10,10) to (60,210). The steel outline has 12
        /// points and traces a channel: a web 10 units thick from x 10 to 20, flanges along the top
        /// and bottom, and lips turning back at x 50 to 60. The other outline has 8 points and is a
        /// rectangle with a notch 10 units deep cut into the right side between y 80 and 140.
        /// </summary>
        public static List<System.Windows.Point> GetStandartPolygonPoints()
        {
            if (GLOBAL_STATE.IsSteelTool())
            {

                var points = new List<System.Windows.Point>
                {
                    new System.Windows.Point(10, 10),
                    new System.Windows.Point(10, 210),
                    new System.Windows.Point(60, 210),
                    new System.Windows.Point(60, 160),

                    new System.Windows.Point(50, 160),
                    new System.Windows.Point(50, 200),
                    new System.Windows.Point(20, 200),
                    new System.Windows.Point(20, 20),

                    new System.Windows.Point(50, 20),
                    new System.Windows.Point(50, 60),
                    new System.Windows.Point(60, 60),
                    new System.Windows.Point(60, 10)
                };
                return points;
            }
            else
            {
                var points = new List<System.Windows.Point>
                {
                    new System.Windows.Point(10, 10),
                    new System.Windows.Point(10, 210),
                    new System.Windows.Point(60, 210),
                    new System.Windows.Point(60, 140),

                    new System.Windows.Point(50, 140),
                    new System.Windows.Point(50, 80),
                    new System.Windows.Point(60, 80),
                    new System.Windows.Point(60, 10)
                };
                return points;

            }


        }
    }
}
