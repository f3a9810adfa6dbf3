/*
 * Holds the orientation state of one inserted detail and applies it once. The host, face, search
 * line and flip settings are filled in by the generic subclass's SetInsertedDetail.
 * FlipDetailIfNeeded then sets the work-plane flip and flips facing and hand, in that order.
 * Afterwards it marks the detail as flipped, so later calls do nothing. Every flip acts on Detail
 * through a cached FamilyInstance cast, and any step is skipped when Detail is not a family
 * instance.
 */
using EltaTo.ElementUtils;
using EltaTo.Revit.InsertExtensions.Insertion;
using EltaTo.Revit.InsertExtensions.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using Autodesk.Revit.UI;
using Autodesk.Revit.Exceptions;
using EltaTo.Revit.InsertExtensions.Insertion.Fabrication;
using EltaTo.ElementExtentions;
using EltaTo.Revit.UnitUtilities;
using EltaTo.Revit.InsertExtensions.Common.PropertySetters;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using static EltaTo.Utilities.Extensions.ElementIdExtensions;

namespace EltaTo.Revit.InsertExtensions.Insertion
{
    public abstract class DetailInsertion
    {
        /// <summary>
        /// Guards FlipDetailIfNeeded. flipFacing and flipHand toggle the current state, so running
        /// them a second time would undo the first run.
        /// </summary>
        protected bool _hasBeenFlipped;
        protected bool _isFacesInsideHost;
        protected bool _isBottomFace;
        /// <summary>
        /// Integer id of the host's category, compared against -2000151 in GetFlipWorkPlaneValue.
        /// </summary>
        protected long _hostCategory;
        private FamilyInstance _detailAsFamilyInstance;

        public Element Detail { get; protected set; }
        /// <summary>
        /// The cast is cached once it gives a non-null result. After that, assigning a different
        /// element to Detail does not change what this property returns.
        /// </summary>
        public FamilyInstance DetailAsFamilyInstance 
        {
            get
            {
                if (_detailAsFamilyInstance == null)
                {
                    _detailAsFamilyInstance = Detail as FamilyInstance;
                }

                return _detailAsFamilyInstance;
            }
        }
        public Face Face { get; protected set; }
        public Line FaceSearchingLine { get; protected set; }
        public bool HasToFlipWorkPlane { get; protected set; }
        public bool HasToFlipFace { get; protected set; }
        public bool HasToFlipHand { get; protected set; }
        public bool HasToFlipByProject { get; protected set; }
        public ElementId HostElementId { get; protected set; }
        public bool WorkPlaneIsAlreadyInCorrectPossition { get; protected set; }       
        
        public void FlipDetailIfNeeded()
        {
            if (!_hasBeenFlipped)
            {                
                // The work plane is set before facing and hand are flipped.
                FlipWorkPlane();
                FlipDetail();
            }
        }

        private void FlipWorkPlane()
        {
            try
            {
                if (DetailAsFamilyInstance?.CanFlipWorkPlane == true)
                {
                    // The computed value is inverted when the rule's FlipWorkPlane setting is on.
                    // For example, a computed false with the setting on assigns true. Any
                    // exception leaves the instance's work-plane state as it was.
                    bool flipWorkplaneValue = GetFlipWorkPlaneValue(DetailAsFamilyInstance, FaceSearchingLine);
                    if (HasToFlipWorkPlane)
                    {
                        if (DetailAsFamilyInstance.CanFlipWorkPlane)
                        {
                            flipWorkplaneValue = !flipWorkplaneValue;
                        }
                    }
                    DetailAsFamilyInstance.IsWorkPlaneFlipped = flipWorkplaneValue;
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Starts from the instance's current IsWorkPlaneFlipped and toggles it only when the work
        /// plane is not already known to be correct and the plane normal (facing × hand) matches
        /// the search direction. Example: the current value is false, the normal is (0,0,1) and the
        /// search direction is (0,0,1), so the method returns true. On a bottom face of a host
        /// whose category id is -2000151, the toggle is undone and it returns false.
        /// </summary>
        public bool GetFlipWorkPlaneValue(FamilyInstance detail, Line faceSearchingLine)
        {
            try
            {
                XYZ planeNormalF = detail.FacingOrientation.CrossProduct(detail.HandOrientation);
                // Faces inside the host are searched from the opposite side, so the direction is
                // reversed before it is compared with the normal.
                XYZ searchingDir = _isFacesInsideHost ? faceSearchingLine.Direction.Negate() : faceSearchingLine.Direction;
                bool res = detail.IsWorkPlaneFlipped;
                
                if (!WorkPlaneIsAlreadyInCorrectPossition)
                {
                    try
                    {
                        if ((planeNormalF).IsAlmostEqualTo(searchingDir) && detail.CanFlipWorkPlane)
                        {
                            res = !res;

                            if (_isBottomFace && _hostCategory == -2000151)
                            {
                                res = !res;
                            }
                        }
                    }
                    catch
                    {
                        //FacingOrientation.CrossProduct(HandOrientation) can be a zero vector and throw an exception
                        res = !res;
                    }
                }
                
                return res;
            }
            catch
            {

            }

            // Reached when the outer block throws, for example when faceSearchingLine is null at
            // the direction lookup.
            return false;
        }
        private void FlipDetail()
        {
            if (DetailAsFamilyInstance != null)
            {
                if (HasToFlipFace && DetailAsFamilyInstance.CanFlipFacing)
                {
                    DetailAsFamilyInstance.flipFacing();
                }
                if (HasToFlipHand && DetailAsFamilyInstance.CanFlipHand)
                {
                    DetailAsFamilyInstance.flipHand();
                }
                // Set only when Detail is a family instance. Otherwise a later FlipDetailIfNeeded
                // call tries again.
                _hasBeenFlipped = true;
            }
        }
    }
}
