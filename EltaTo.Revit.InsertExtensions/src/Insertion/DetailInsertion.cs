/*
 * Binds a placed detail element to its host and a rule, records the flip state that the base class
 * later applies, and writes the detail's parameters. SetInsertedDetail is the entry point. It
 * derives the bottom-face flag, the host category, and whether the work plane is already correct.
 * It takes flip values from the settings, or from the host or connected element when flipping by
 * project. It then copies host parameters and joins geometry, and finally calls SetParatemeters.
 * SetParatemeters regenerates the document and writes location flags, offsets, fabrication level,
 * Start/End flags, masked parameters copied to the host and connected element, and rotation.
 * LayoutLocation is the planned position and InsertLocation is where the detail was actually
 * placed.
 */
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Common.PropertySetters;
using EltaTo.Revit.InsertExtensions.Insertion;
using EltaTo.Revit.InsertExtensions.Insertion.Fabrication;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Model.Connection;
using EltaTo.Revit.InsertExtensions.Utils;
using EltaTo.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.DB.Structure;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using Autodesk.Revit.DB.Fabrication;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using static EltaTo.Utilities.Extensions.ElementIdExtensions;
using EltaTo.Revit.Extentions.VB;
using EltaTo.CollectionExtensions;
using Location = EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace EltaTo.Revit.InsertExtensions.Insertion
{
    public abstract class DetailInsertion<T> : DetailInsertion
    {
        /// <summary>
        /// Subclasses return a new instance of their own type.
        /// </summary>
        public abstract DetailInsertion<T> GetCopy();
        /// <summary>
        /// Only the layout location is known at construction. InsertLocation stays unset until
        /// SetInsertedDetail or SetInsertLocation runs.
        /// </summary>
        public DetailInsertion(T layoutItem) : base()
        {
            LayoutLocation = layoutItem;
            _hasBeenFlipped = false;
        }

        public T InsertLocation { get; protected set; }
        public T LayoutLocation { get; protected set; }

        /// <summary>
        /// An exception anywhere in the first block stops its remaining steps but is not rethrown,
        /// so SetParatemeters still runs with whatever state was set up to that point.
        /// </summary>
        public virtual void SetInsertedDetail(Element detail,
                                        ElementHost host,
                                        SDRule rule,
                                        T insertionLocation,
                                        Autodesk.Revit.DB.Face face = null,
                                        Line faceSearchingLine = null,
                                        Element connectedElement = null,
                                        Location? locationDeterminedFromSearchDirection = null,
                                        DetailsHostEndPointConnectionData hostConnectionData = null)
        {
            try
            {
                DetailSettings settings = rule.DetailSettings;

                try
                {                    
                    // True when the search line points opposite to the host's height curve, for
                    // example a height direction (0,0,1) with a search direction (0,0,-1). If
                    // faceSearchingLine is null, the lookup throws and the flag keeps its previous
                    // value.
                    _isBottomFace = host.HeightCurve.Direction.Negate().IsAlmostEqualTo(faceSearchingLine.Direction);
                }
                catch { }


                _hostCategory = host.Element.Instance.Category.Id.IntOrLong();

                HostElementId = host.Element.Instance.Id;
                SetInsertLocation(insertionLocation);
                SetDetail(detail);
                Face = face;
                FaceSearchingLine = faceSearchingLine;

                // When the connection data already carries a direction toward the connected
                // element, or the rule is a side or height rule, GetFlipWorkPlaneValue leaves the
                // work-plane state unchanged.
                WorkPlaneIsAlreadyInCorrectPossition = hostConnectionData?.DirectionFromIntersectionToConnectedElement != null 
                                                        || rule.IsSideRule() 
                                                        || rule.IsHeightRule();


                // For an own nested connection, the flip state is read from the connected element
                // instead of the host.
                if (connectedElement != null && rule.ConnTypeSettings.ConnectionType.IsOwnNestedConnection())
                {
                    HasToFlipByProject = settings.FlipByProject && (connectedElement.IsFacingFliped() || connectedElement.IsHandFliped());
                }
                else
                {
                    HasToFlipByProject = settings.FlipByProject && (host.IsFacingFlipped() || host.IsHandFlipped());
                }

                HasToFlipFace = settings.FlipFacing;
                HasToFlipHand = settings.FlipHand;

                // With FlipByProject on, the facing and hand flips mirror the source element's
                // current flipped state and replace the FlipFacing and FlipHand settings read just
                // above.
                if (settings.FlipByProject)
                {
                    if (connectedElement != null && rule.ConnTypeSettings.ConnectionType.IsOwnNestedConnection())
                    {
                        HasToFlipFace = connectedElement.IsFacingFliped();
                        HasToFlipHand = connectedElement.IsHandFliped();
                    }
                    else
                    {
                        HasToFlipFace = host.IsFacingFlipped();
                        HasToFlipHand = host.IsHandFlipped();
                    }
                }
                
                HasToFlipWorkPlane = settings.FlipWorkPlane;
                _isFacesInsideHost = host.IsFacesInsideHost;
                // Copies parameters from the host onto the detail before the connected element's
                // parameters are copied. Values written by both steps end up with the connected
                // element's value.
                ChangeParameters(host.Element.Instance, rule, detail);

                if (connectedElement != null)
                {
                    ConnectionToElement.CopyParametersFromConnectToElement(connectedElement, detail);
                }
                // Any exception from the join other than the ArgumentException caught in
                // JoinToHost lands in the surrounding catch.
                if (rule.DetailSettings.GeometryCutJoinType.NeedsJoin())
                {
                    JoinToHost(host);
                }
            }
            catch
            {

            }

            SetParatemeters(detail, rule, locationDeterminedFromSearchDirection, hostConnectionData, host.Element.Instance, connectedElement);
        }

        public void SetDetail(Element detail) 
        {
            Detail = detail;      
        }
        public void SetInsertLocation(T insertionLocation)
        {
            InsertLocation = insertionLocation;
        }

        /// <summary>
        /// Regenerates the document first, then writes all parameters. Every failure is swallowed,
        /// so parameters set before an exception keep their new values.
        /// </summary>
        private void SetParatemeters(Element detailElement, 
                                     SDRule rule, 
                                     Location? locationDeterminedFromSearchDirection, 
                                     DetailsHostEndPointConnectionData hostConnectionData,
                                     Element host,
                                     Element connectedElement)
        {
            try
            {
                Element detail = detailElement;
                if (detail != null && rule != null)
                {
                    DocumentRefreshUtils.RegenerateDocument(detail.Document);
                    Location location = rule.XAxis.Location;
                    // A double-sided rule location gives way to the location found from the search
                    // direction, when one was given.
                    if (rule.XAxis.Location.IsDoubleSidedLocation() && locationDeterminedFromSearchDirection != null)
                    {
                        location = locationDeterminedFromSearchDirection.Value;
                    }
                    // Every other Location-named yes/no parameter is cleared before the chosen one
                    // is set to true. The parameter names are the enum member names.
                    SetOtherLocationsFalse(detail, rule, location, hostConnectionData);
                    detail.SetParameterValue(location.ToString(), true);
                    detail.SetParameterValue("Start Offset", rule.XAxis.StartOffset);
                    detail.SetParameterValue("End Offset", rule.XAxis.EndOffset);
                    // The fabrication level is taken from the host's level.
                    detailElement.SetParameterValue(BuiltInParameter.FABRICATION_LEVEL_PARAM, host.GetLevel());

                    FabricationParameterSetter paramSetter = new FabricationParameterSetter();
                    paramSetter.SetParameters(detail);

                    if (detailElement is FamilyInstance detailInstance)
                    {
                        if (hostConnectionData != null)
                        {
                            // Index 0 marks Start and index 1 marks End. Any other value,
                            // including the default -1, writes neither flag.
                            if (hostConnectionData.ConnectedEndIndexForWritingStartEnd == 0)
                            {
                                detailInstance.SetParameterValue("Start", true);
                                detailInstance.SetParameterValue("End", false);
                                CopyParametersFromDetailToHost(detailInstance, host, "Start");
                                CopyParametersFromDetailToConnectedElement(detailInstance, connectedElement, "Start");
                            }
                            else if (hostConnectionData.ConnectedEndIndexForWritingStartEnd == 1)
                            {
                                detail.SetParameterValue("Start", false);
                                detail.SetParameterValue("End", true);
                                CopyParametersFromDetailToHost(detailInstance, host, "End");
                                CopyParametersFromDetailToConnectedElement(detailInstance, connectedElement, "End");
                            }

                            // This block runs after the one above, so when both indices are set,
                            // OtherConnectedElementEndIndex decides the final flags. Example:
                            // ConnectedEndIndexForWritingStartEnd 0 and
                            // OtherConnectedElementEndIndex 1 leave Start false and End true. In
                            // that case masked parameters are copied under both the "Start" and
                            // the "End" names.
                            if (hostConnectionData.OtherConnectedElementEndIndex == 0)
                            {
                                detail.SetParameterValue("Start", true);
                                detail.SetParameterValue("End", false);
                                CopyParametersFromDetailToHost(detailInstance, host, "Start");
                                CopyParametersFromDetailToConnectedElement(detailInstance, connectedElement, "Start");
                            }
                            else if (hostConnectionData.OtherConnectedElementEndIndex == 1)
                            {
                                detail.SetParameterValue("Start", false);
                                detail.SetParameterValue("End", true);
                                CopyParametersFromDetailToHost(detailInstance, host, "End");
                                CopyParametersFromDetailToConnectedElement(detailInstance, connectedElement, "End");
                            }

                            // Masked parameters are also copied under the chosen location's name.
                            CopyParametersFromDetailToHost(detailInstance, host, location.ToString());
                            CopyParametersFromDetailToConnectedElement(detailInstance, connectedElement, location.ToString());
                        }
                    }

                    // The rule holds the rotation in degrees, and the detail's "Rotate" parameter
                    // is set in radians.
                    detail.SetParameterValue("Rotate", MyUnit.DegreesToRadians(rule.XAxis.StartLayoutRotate));
                }
            }
            catch
            {

            }
        }

        void CopyParametersFromDetailToHost(FamilyInstance detail, Element host, string locationString)
        {
            try
            {
                // Type parameters come before instance parameters, so when both carry the same
                // masked name, the instance value is written last.
                var paramsDetail = detail.Symbol.GetOrderedParameters().Concat(detail.GetOrderedParameters());
                CopyParametersWihtReplaceMask(paramsDetail, host, "#Host#", locationString);
            }
            catch { }
        }


        void CopyParametersFromDetailToConnectedElement(FamilyInstance detail, Element connectedElement, string locationString)
        {
            try
            {
                var paramsDetail = detail.Symbol.GetOrderedParameters().Concat(detail.GetOrderedParameters());
                CopyParametersWihtReplaceMask(paramsDetail, connectedElement, "#Conn#", locationString);
            }
            catch
            {
            }
        }

        void CopyParametersWihtReplaceMask(IEnumerable<Parameter> detailParameters, Element otherElement, string mask, string locationString)
        {
            try
            {
                // Only parameters whose name starts with the mask are copied, renamed by replacing
                // every occurrence of the mask. Example: with mask "#Host#" and location "Start",
                // "#Host#Width" is written to "StartWidth" on the other element. Any failure stops
                // the copying of the remaining parameters.
                detailParameters.Where(p => p.Definition.Name.StartsWith(mask))
                        .ForEachExt(p =>
                        {
                            string otherElemenParameterName = p.Definition.Name.Replace(mask, locationString);
                            otherElement.SetParameterValue(otherElemenParameterName, p.GetParameterValue());
                        });
            }
            catch
            {
            }
        }

        private static void SetOtherLocationsFalse(Element detail, SDRule rule, Location location, DetailsHostEndPointConnectionData hostConnectionData)
        {                        
            foreach (Location l in Enum.GetValues(typeof(Location)))
            {
                if (l != location)
                {
                    // With no connection data, every other location is cleared. With connection
                    // data, HostStart or HostEnd is left untouched when
                    // IsStartEndGonnaBeWrittenElsware reports that it is written from the
                    // connected end index.
                    if (hostConnectionData?.IsStartEndGonnaBeWrittenElsware(l) != true) 
                    { 
                        detail.SetParameterValue( l.ToString(), false);
                    }
                }
            }
        }

        public void SetLayoutLocation(T layoutLocation)
        {
            // Once the detail has an insert location, the layout location can no longer change.
            if (InsertLocation != null)
            {
                throw new Exception("Cannot set layout location if detail was inserted");
            }
            LayoutLocation = layoutLocation;
        }

        /// <summary>
        /// When the changer reports no configured parameter names, it copies the model-properties
        /// group instead, minus the exclusion list. Otherwise it uses the configured names.
        /// </summary>
        public static void ChangeParameters(Element host, SDRule rule, Element detail)
        {            
            ParameterChanger chnager = new ParameterChanger(new DataTable(), !SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges());
            IEnumerable<string> parametersToExclude = GetParameterToExclude(host, rule);
                        
            var parametersNames = chnager.GetParametersNames();
            if (parametersNames == null || parametersNames.Count == 0)
            {
                chnager.Change(host, detail, GroupTypeId.AdskModelProperties, parametersToExclude, false);
            }
            else
            {
                chnager.Change(host, detail, false);
            }
        }

        private static IEnumerable<string> GetParameterToExclude(Element host, SDRule rule)
        {
            // Yields nothing, so the exclusion list passed to ParameterChanger is empty.
            yield break;
        }
        /// <summary>
        /// Joins the host with Detail, so Detail must be set first. Other exceptions pass to the
        /// caller.
        /// </summary>
        protected void JoinToHost(ElementHost host)
        {
            try
            {
                JoinGeometryUtils.JoinGeometry(Detail.Document, host.Element.Instance, Detail);
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                //In many cases the errors are not important
            }
        }
        /// <summary>
        /// Adds a void cut only when the host can be cut, the detail is a void instance able to
        /// cut, and the rule's join type asks for a cut. Failures are ignored.
        /// </summary>
        protected void CutHost(ElementHost host, Element detail, SDRule rule)
        {            
            if (host.CanBeCut && detail != null && InstanceVoidCutUtils.IsVoidInstanceCuttingElement(detail) && rule.DetailSettings.GeometryCutJoinType.NeedsCut())
            {
                try
                {
                    InstanceVoidCutUtils.AddInstanceVoidCut(detail.Document, host.Element.Instance, detail);
                }
                catch
                {

                }
            }
        }
    }
}
