using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The ridges of a frame configuration: how many ridge studs go under the ridges of the top
    /// and bottom plates, and the member blocks that make up a ridge on simple, stepped and
    /// crippled plates and at a middle stud.
    /// </summary>
    public class FrameRidgeSettings
    {
        public InsertRidgeStudsSettings RidgeSettings { get; set; } = new InsertRidgeStudsSettings();

        public RidgeBlock SimpleTopPlateRidge { get; set; }

        public RidgeBlock SteppedTopPlateRidge { get; set; }

        public RidgeBlock CrippleTopPlateRidge { get; set; }

        public RidgeBlock SimpleBottomPlateRidge { get; set; }

        public RidgeBlock SteppedBottomPlateRidge { get; set; }

        public RidgeBlock CrippledBottomPlateRidge { get; set; }

        public RidgeBlock MiddleStudRidge { get; set; }

        public bool IsTopCornerRidges()
        {
            return RidgeSettings != null && RidgeSettings.TopCornerRidgeCount > 0;
        }

        public bool IsBottomCornerRidges()
        {
            return RidgeSettings != null && RidgeSettings.BottomCornerRidgeCount > 0;
        }

        public bool IsAnyCornerRidges()
        {
            return IsTopCornerRidges() || IsBottomCornerRidges();
        }

        public bool IsTopCrippleOrCornerCripple()
        {
            return RidgeSettings != null &&
                   (RidgeSettings.TopCrippleRidgeCount > 0 || RidgeSettings.TopCornerCrippleRidgeCount > 0);
        }

        public bool IsBottomCrippleOrCornerCripple()
        {
            return RidgeSettings != null &&
                   (RidgeSettings.BottomCrippleRidgeCount > 0 || RidgeSettings.BottomCornerCrippleRidgeCount > 0);
        }

        public bool IsAnyRidges()
        {
            return IsAnyCornerRidges() || IsTopCrippleOrCornerCripple() || IsBottomCrippleOrCornerCripple();
        }

        /// <summary>The member blocks of all the ridges that have one.</summary>
        public List<CustomConnectionBase> GetAllRidgeBlocks()
        {
            return new[]
                {
                    SimpleTopPlateRidge, SteppedTopPlateRidge, CrippleTopPlateRidge, SimpleBottomPlateRidge,
                    SteppedBottomPlateRidge, CrippledBottomPlateRidge, MiddleStudRidge
                }
                .Where(x => x?.Block != null)
                .Select(x => x.Block)
                .ToList();
        }
    }
}
