/*
 * Holds the cut types for a member: an overall CutType, a shared CutEndsType, and separate start
 * and end types. The start and end types fall back to CutEndsType until they are set.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class CustomCutSettings
    {
        public BridgingCutType CutType { get; set; }
        public BridgingCutType CutEndsType { get; set; }


        private BridgingCutType? _cutStartType;
        public BridgingCutType CutStartType
        {
            get
            {
                // On the first read while unset, the current CutEndsType is copied into the
                // backing field. From then on, changing CutEndsType no longer affects this value.
                if (_cutStartType == null)
                {
                    CutStartType = CutEndsType;
                }
                return _cutStartType.Value;
            }
            set { _cutStartType = value; }
        }

        private BridgingCutType? _cutEndType;
        public BridgingCutType CutEndType
        {
            get
            {
                if (_cutEndType == null)
                {
                    CutEndType = CutEndsType;
                }
                return _cutEndType.Value;
            }
            set { _cutEndType = value; }
        }
        /// <summary>
        /// True only when the overall, start and end cut types are all the same.
        /// </summary>
        public bool IsCutTypeAndSeparateEndsEqual()
        {
            return CutType == CutStartType && CutType == CutEndType;
        }
        public bool IsSeparateEndsCutEqual()
        {
            return CutStartType == CutEndType;
        }

        public CustomCutSettings()
        {

        }
        public CustomCutSettings(BridgingCutType cutType, BridgingCutType cutEndsType)
        {
            CutType = cutType;
            CutEndsType = cutEndsType;
            // Seeds both ends from cutEndsType here, so they do not depend on the lazy fallback.
            CutStartType = CutEndType = cutEndsType;
        }

        public void SetForAll(BridgingCutType cutType)
        {
            // Assigned right to left, so all four properties end up with cutType.
            CutType = CutEndsType = CutStartType = CutEndType = cutType;
        }

    }
}
