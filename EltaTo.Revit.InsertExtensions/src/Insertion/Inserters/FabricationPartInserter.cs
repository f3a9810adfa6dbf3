/*
 * Places fabrication hangers on a fabrication host at laid-out points. Every insertion becomes an
 * InsertInfo at its layout location, collected under one HostInsertInfo with no face vector. The
 * part type comes from the rule's FamilySymbolId. For each point, a hanger button containing that
 * type is chosen, preferring one from the host's own service. The hanger is then created at the
 * point's distance along the host curve. Points that fail return null and are dropped before
 * AfterInsertDetails post-processes the rest.
 */
#region Namespaces
using EltaTo.ElementUtils;
using EltaTo.MepUtils;
using EltaTo.Revit.InsertExtensions.Common.ExtensionMethods;
using EltaTo.Revit.InsertExtensions.Insertion.Fabrication;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Model.DTOs;
using EltaTo.Revit.InsertExtensions.Model.Interfaces;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Location = EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;
#endregion

namespace EltaTo.Revit.InsertExtensions.Insertion.Inserters
{
    public class FabricationPartInserter : DetailInserter
    {
        SDRule _rule;
        int counter = -1;
        public FabricationPartInserter(ElementHost elementHost, IDetailsLayouter detailLayouter, SDRule rule) : base(elementHost, detailLayouter)
        {
            _rule = rule;
        }

        /// <summary>
        /// This is an iterator, so no hanger is created until the result is enumerated.
        /// </summary>
        public override IEnumerable<PointDetailInsertion> InsertDetail(IEnumerable<PointDetailInsertion> detailInsertions, Location searchingDirection)
        {
            List<HostInsertInfo> hostInfos = new List<HostInsertInfo>();
            List<PointDetailInsertion> insertedDetails = new List<PointDetailInsertion>();
            XYZ? faceVector = null; //this is not face vector
            var hostInfo = new HostInsertInfo(_elementHostBase, _rule, faceVector);
            foreach (PointDetailInsertion insertion in detailInsertions)
            {
                // The face is null and the insert location is the layout location, so no face
                // search takes place.
                var insertInfo = new InsertInfo(insertion, null, insertion.LayoutLocation);
                hostInfo.InsertInfos.Add(insertInfo);
            }

            // The as cast yields null when the element is not a FabricationPartType.
            FabricationPartType familySymbol = _doc.GetElement(_rule.DetailSettings.FamilySymbolId) as FabricationPartType;

            foreach (InsertInfo info in hostInfo.InsertInfos)
            {
                PointDetailInsertion insertedDetail = InsertPointDetail(info, familySymbol);
                if (insertedDetail != null)
                {
                   insertedDetails.Add(insertedDetail);
                }
            }

            var allInsertedDetails = AfterInsertDetails(insertedDetails);
            foreach (PointDetailInsertion det in allInsertedDetails)
            {
                yield return det;
            }
        }
       

        protected PointDetailInsertion InsertPointDetail( InsertInfo insertInfo, FabricationPartType familySymbol)
        {
            XYZ placeOfDetail = insertInfo.InsertLocation;
            PointDetailInsertion insertedDetail = null;
            try
            {
                ElementHost elementHost = GetElementHost(insertInfo.InsertLocation);
                Element fabricationHanger = null;
                // Creates a hanger only when the insertion allows duplicates or no point-based
                // detail already exists at the location.
                if (!insertInfo.Insertion.DoNotPlaceDetailInPointIfAnotherDetailExists || !CheckIfModelAlreadyHasPointBasedDetailsInPoint(insertInfo.InsertLocation, _doc))
                {
                    // When the host element is not a FabricationPart, host is null and the later
                    // ServiceId access throws. The outer catch then yields null for this point.
                    FabricationPart host = elementHost.Element.Instance as FabricationPart;

                    IList<Element> buttons = CollectorUtils.GetElementTypesOfCategory(_doc, BuiltInCategory.OST_FabricationHangerTags);

                    List<FabricationServiceButton> buttn = TestFabrication.GetHangerButtons(_doc).Where(bt => bt.ContainsFabricationPartType(familySymbol)).ToList();
                    


                    // Defaults to the first matching button from any loaded service.
                    FabricationServiceButton? button = TestFabrication.GetHangerButtons(_doc).FirstOrDefault(bt => bt.ContainsFabricationPartType(familySymbol));


                    // A matching button in the host's own service replaces the default.
                    if (buttn.Count(h => h.ServiceId == host.ServiceId) > 0)
                    {
                        button = buttn.Where(h => h.ServiceId == host.ServiceId).FirstOrDefault();
                    }

                    if (button == null)
                    {
                        return null;
                    }

                    // Uses the connector nearest the start of the host curve, the same point
                    // PointToDistance measures from.
                    Connector hostConnector = TestFabrication.GetConnectorClosestToPoint(host?.ConnectorManager, elementHost.LengthCurve.GetEndPoint(0));

                    double distance = PointToDistance(placeOfDetail, elementHost);

                        fabricationHanger = FabricationPart.CreateHanger(_doc, button, host.Id, hostConnector, distance, true);
                        counter++;
                }

                if (fabricationHanger != null)
                {
                    // The result is a copy of the insertion carrying the new hanger. If
                    // SetInsertedDetail throws, the exception is swallowed and the copy is still
                    // returned.
                    insertedDetail = insertInfo.Insertion.GetCopy() as PointDetailInsertion;
                    try
                    {
                        insertedDetail.SetInsertedDetail(fabricationHanger, elementHost, _rule, insertInfo.InsertLocation, insertInfo.InsertFace?.Face, insertInfo.FaceSearchingLine, null, insertInfo.LocationDeterminedFromSearchDirection);
                    }
                    catch 
                    {
                        
                    }
                    
                }
            }
            catch
            {
                
            }

            return insertedDetail;
        }

        /// <summary>
        /// Returns the straight-line distance from the curve start to the point GetPointProjected
        /// gives. It is not measured along the curve, so for an arc it is shorter than the arc
        /// length.
        /// </summary>
        private double PointToDistance(XYZ point , ElementHost host)
        {
            XYZ startPoint = host.LengthCurve.GetEndPoint(0);
            XYZ projectedPoint = ProjectionUtils.GetPointProjected(host.LengthCurve, point);
            return projectedPoint.DistanceTo(startPoint);
        }
    }
}
