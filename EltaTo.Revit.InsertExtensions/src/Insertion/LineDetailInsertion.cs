/*
 * Specializes the insertion record for details laid out along a Line. SetInsertedDetail runs the
 * shared base setup (flip flags, parameter copying and the optional join) and then adds a void cut
 * into the host. GetCopy builds a new record that shares the same detail element and lines. The
 * constructor stores only the layout line, so InsertLocation stays null until SetInsertedDetail
 * sets it.
 */
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Insertion;
using EltaTo.Revit.InsertExtensions.Insertion.Fabrication;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Utils;
using EltaTo.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Fabrication;
using Autodesk.Revit.DB.ExtensibleStorage;
using EltaTo.Revit.InsertExtensions.Common.PropertySetters;
using EltaTo.Geometry;
using EltaTo.CollectionExtensions;
using static EltaTo.Utilities.Extensions.ElementIdExtensions;
using EltaTo.Revit.Extentions.VB;
using Location = EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace EltaTo.Revit.InsertExtensions.Insertion
{
    public class LineDetailInsertion : DetailInsertion<Line>
    {
        public LineDetailInsertion(Line layoutLine) : base(layoutLine)
        {

        }

        public override void SetInsertedDetail(Element detail,
                                        ElementHost host,
                                        SDRule rule,
                                        Line insertionLine,
                                        Face face = null,
                                        Line faceSearchingLine = null,
                                        Element connectedElement = null,
                                        Location? locationDeterminedFromSearchDirection = null,
                                        DetailsHostEndPointConnectionData hostConnectionData = null)
        {
            // The base call catches failures in its setup and parameter writing, so CutHost still
            // runs when parts of that fail. CutHost itself checks the detail for null and catches
            // errors from adding the cut.
            base.SetInsertedDetail(detail, host, rule, insertionLine, face, faceSearchingLine, connectedElement, locationDeterminedFromSearchDirection, hostConnectionData);
            // A line detail can also cut its host, and this runs after the base placement and
            // join.
            CutHost(host, detail, rule);
        }

        /// <summary>
        /// Object properties are assigned by reference, so the copy points at the same detail
        /// element, face and lines. Changing a flag on the copy leaves this instance's flags
        /// unchanged.
        /// </summary>
        public override DetailInsertion<Line> GetCopy()
        {
            // _isBottomFace, _hostCategory, HostElementId and WorkPlaneIsAlreadyInCorrectPossition
            // are not copied and take default values in the copy.
            return new LineDetailInsertion(this.LayoutLocation) {
                Detail = this.Detail,
                FaceSearchingLine = this.FaceSearchingLine,
                InsertLocation = this.InsertLocation,
                Face = this.Face,
                HasToFlipWorkPlane = this.HasToFlipWorkPlane,
                HasToFlipByProject = this.HasToFlipByProject,
                HasToFlipFace = this.HasToFlipFace,
                HasToFlipHand = this.HasToFlipHand,
                _hasBeenFlipped = this._hasBeenFlipped,
                _isFacesInsideHost = this._isFacesInsideHost
            };
        }
    }
}
