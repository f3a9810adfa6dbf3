/*
 * Models a block-house half-lap made of a list of SeatCut laps. Distances and position are read
 * from the first lap and written to all laps, falling back to private fields when the list is null
 * or empty. Lap1 to Lap4 pick out laps by how their position relates to this cut's position: same,
 * opposite, left, or opposite of left. The Position setter moves each lap so it keeps that
 * relation. IsBlockHouseHalfLapElement tests a Revit element by its detail command name.
 */
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.GeometryAnalyzer.GeometryParsers.Cuts;
using EltaTo.Geometry;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class BlockHouseHalfLapBTL : ICut, IEquatable<ICut>
    {
        /// <summary>
        /// May be null or empty, in which case the accessors below use the backing fields. Lap1 to
        /// Lap4 call Find and need a non-null list.
        /// </summary>
        public List<SeatCut> ShapingLapCuts { get; set; }
        //Lap1Pos
        public SeatCut Lap1 => ShapingLapCuts.Find(x => x.Position == Position);
        //Lap2Pos
        public SeatCut Lap2 => ShapingLapCuts.Find(x => CutInfo.GetOpositePosition(x.Position) == Position);
        //Lap3Pos
        public SeatCut Lap3 => ShapingLapCuts.Find(x => CutInfo.GetLeftCutPosition(x.Position) == Position);
        //Lap4Pos
        public SeatCut Lap4 => ShapingLapCuts.Find(x => CutInfo.GetOpositePosition(CutInfo.GetLeftCutPosition(x.Position)) == Position);
        public CutInfo CutData { get; set; }
        private double _distanceFromStart;
        /// <summary>
        /// The getter reads lap 0 only, while the setter writes every lap. The laps therefore stay
        /// in step as long as they are changed through this property.
        /// </summary>
        public double DistanceFromStart1
        {
            get
            {
                if (!CollectionUtils.IsNullOrEmptyIList(ShapingLapCuts))
                    return ShapingLapCuts[0].DistanceFromStart1;
                else
                    return _distanceFromStart;
            }
            set
            {
                if (!CollectionUtils.IsNullOrEmptyIList(ShapingLapCuts))
                    foreach (var cut in ShapingLapCuts)
                    {
                        cut.DistanceFromStart1 = value;

                    }
                else
                    _distanceFromStart = value;

            }
        }
        private double _distanceFromEnd;
        /// <summary>
        /// Works the same way as DistanceFromStart1: the getter reads the first lap, the setter
        /// writes every lap, and the backing field is used only when there are no laps.
        /// </summary>
        public double DistanceFromEnd1
        {
            get
            {
                if (!CollectionUtils.IsNullOrEmptyIList(ShapingLapCuts))
                    return ShapingLapCuts[0].DistanceFromEnd1;
                else
                    return _distanceFromEnd;
            }
            set
            {
                if (!CollectionUtils.IsNullOrEmptyIList(ShapingLapCuts))
                    foreach (var cut in ShapingLapCuts)
                    {
                        cut.DistanceFromEnd1 = value;

                    }
                else
                    _distanceFromEnd = value;


            }
        }
        CutPosition _position;
        //SeatPos
        public CutPosition Position
        {
            get
            {
                if (!CollectionUtils.IsNullOrEmptyIList(ShapingLapCuts))
                    return ShapingLapCuts[0].Position;
                else
                    return _position;
            }
            set
            {
                // With laps present, each lap is moved so that it keeps its relation to the new
                // position; the value itself is not stored in the backing field.
                if (!CollectionUtils.IsNullOrEmptyIList(ShapingLapCuts))
                {
                    // Captured once before the loop because Position reads ShapingLapCuts[0],
                    // which the loop may move first. Later laps must still be matched against the
                    // old value, not the new one.
                    var oldPosition = Position;
                    // These four relations are the same ones Lap1 to Lap4 use to choose their
                    // laps.
                    var relations = new Func<CutPosition, CutPosition>[]
                    {
                        p => p,
                        p => CutInfo.GetOpositePosition(p),
                        p => CutInfo.GetLeftCutPosition(p),
                        p => CutInfo.GetOpositePosition(CutInfo.GetLeftCutPosition(p))
                    };
                    foreach (var cut in ShapingLapCuts)
                    {
                        // The first relation that maps this lap onto the old position wins; a lap
                        // that matches no relation is left where it is.
                        foreach (var relation in relations)
                        {
                            if (relation(cut.Position) != oldPosition)
                                continue;
                            // Searches every CutPosition value, in enum order, for one that the
                            // same relation maps onto the new position. For example, a lap
                            // opposite the old position P gets the value whose opposite is the new
                            // value V, so it ends up opposite V. If no value maps, the lap keeps
                            // its position.
                            foreach (CutPosition candidate in Enum.GetValues(typeof(CutPosition)))
                            {
                                if (relation(candidate) == value)
                                {
                                    cut.Position = candidate;
                                    break;
                                }
                            }
                            // Stops after the first matching relation, even if no candidate was
                            // found for it.
                            break;
                        }

                    }
                }
                else
                    _position = value;


            }
        }
        //Length1
        public double P03 { get; set; }
        //Draw
        public int P04 { get; set; }
        //BlockedLaps
        public int P05 { get; set; }
        //LSink1
        public double P08 { get; set; }
        //LSink2
        public double P09 { get; set; }
        //LSink3
        public double P10 { get; set; }
        //LSink4
        public double P11 { get; set; }
        //WSink
        public double P12 { get; set; }
        //Cut
        public double P13 { get; set; }
        //GeoDifHeight
        public double P14 { get; set; }
        //ReferenceSide
        public double P15 { get; set; }
        //ReferenceAngle
        public double P16 { get; set; }
        //Width
        public double P17 { get; set; }
        //Depth
        public double P18 { get; set; }
        //BrettLift_
        public double P19 { get; set; }
        public CutType Type { get; set; } = CutType.BlockHouseHalfLapBTL;
        public XYZ InsertionPoint { get; set; }
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        public double DistanceFromReferenceSide { get; set; }
        public double Lap3Shift { get; set; }
        public double Lap4Shift { get; set; }
        public ICut AlternativeCut { get; set; } = null;

        /// <summary>
        /// The list is kept as given, so later changes to it are seen by every lap-based accessor.
        /// CutData is not set here and stays null.
        /// </summary>
        public BlockHouseHalfLapBTL(List<SeatCut> shapingLapCuts)
        {
            ShapingLapCuts = shapingLapCuts;
        }
        public bool AreEqual(ICut other)
        {
            return false;

        }

        #region IEquatable
        public bool Equals(ICut other)
        {
            return this.GUID == other?.GUID;
        }

        public override int GetHashCode()
        {
            return GUID.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            return this.Equals(obj as ICut);
        }
        #endregion
        /// <summary>
        /// Returns false for a null element. Any exception from the helper, including from ToLower
        /// on a null name, is swallowed and also gives false. Lowering the name makes the match
        /// ignore case.
        /// </summary>
        public static bool IsBlockHouseHalfLapElement(Element e)
        {
            try
            {
                if (e != null)
                {
                    return CutsByDetailsHelperUtils.GetDetailCommandName(e, false, "bvx").ToLower() ==
                       "block house half lap";
                }
            }
            catch { }
            return false;
        }
    }
}
