/*
 * Describes one detail placed at a layout point and carries it through connection and cutting
 * after insertion. Its properties control how a host face is searched for, how the detail is
 * rotated and what it connects to, and GetCopy clones them for another candidate placement.
 * ConnectToElements runs the placement steps in order. It first cuts the host when asked, then
 * calls InitializeDetail to reset the work plane flip, rotate the detail and set up its
 * connection, and then calls CutElements, which joins geometry according to the chosen
 * CutConnectedElementWithDetailType. Every single cut goes through Cut, which swallows its own
 * failures.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.ElementUtils;
using EltaTo.ElementExtentions;
using EltaTo.Utilities;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Model.Connection;
using EltaTo.Revit.InsertExtensions.Intersections.Validators;
using System.Xml.Serialization;
using Location = EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace EltaTo.Revit.InsertExtensions.Insertion
{
    public class PointDetailInsertion : DetailInsertion<XYZ>
    {
        private const string _distanceToName = "Distance To";
        /// <summary>
        /// Maximal searching distance copied from the connection settings each time
        /// InitializeDetail runs.
        /// </summary>
        private double _searchMaximalSearch;
        /// <summary>
        /// Host end connection data; SetInsertedDetail passes this field to the base class in place
        /// of its own hostConnectionData argument.
        /// </summary>
        public DetailsHostEndPointConnectionData HostConnectionEndData;

        /// <summary>
        /// Starts with a zero translation, no searching direction, a default searching distance of
        /// 0.01 and TopByProject off; the layout point is handed to the base class.
        /// </summary>
        public PointDetailInsertion(XYZ layoutPoint, bool doNotPlaceDetailInPointIfAnotherDetailExists) : base(layoutPoint)
        {
            Translation = new XYZ();
            SearchingDirection = null;
            DefaultSearchingDistance = 0.01;
            TopByProject = false;
            DoNotPlaceDetailInPointIfAnotherDetailExists = doNotPlaceDetailInPointIfAnotherDetailExists;
        }

        /// <summary>
        /// Rotation in degrees; InitializeDetail converts it to radians before rotating the detail.
        /// </summary>
        public double Rotation { get; set; }

        public ConnectionToElement ConnectToElement { get; set; }

        public Location? SearchingDirection { get; set; }

        public XYZ Translation { get; set; }
       
        public XYZ DefaultSearchingDirection { get; set; }

        public XYZ ConnectedElementDirectionFromConnection { get; set; } 

        public double DefaultSearchingDistance { get; set; }

        /// <summary>
        /// Candidate face searching directions, each paired with the length of the line
        /// GetDefaultFaceSearchingLine(XYZ) builds along it.
        /// </summary>
        public List<Tuple<XYZ, double>> DefaultSearchingDirections { get; set; }
       
        public bool TopByProject { get; set; }

        public bool DoNotPlaceDetailInPointIfAnotherDetailExists { get; set; }

        [XmlIgnore]
        public IPlaceOnHostSideValidator PlaceOnHostSideValidator { get; set; }

        /// <summary>
        /// Forwards to the base implementation but replaces the connectedElement and
        /// hostConnectionData arguments with ConnectToElement's element (null when none is set) and
        /// the HostConnectionEndData field, so the values held by this insertion always win over
        /// the caller's.
        /// </summary>
        public override void SetInsertedDetail(Element detail, ElementHost host, SDRule rule, XYZ insertionPoint, Face face = null, Line faceSearchingLine = null, Element connectedElement = null, 
            Location? locationDeterminedFromSearchDirection = null, DetailsHostEndPointConnectionData hostConnectionData = null)
        {
            base.SetInsertedDetail(detail, host, rule, insertionPoint, face, faceSearchingLine, 
                ConnectToElement?.ConnectTo, locationDeterminedFromSearchDirection, HostConnectionEndData);
        }

        /// <summary>
        /// Builds a new insertion at the same layout point and copies each listed value by
        /// assignment, so reference values such as Detail, Face, ConnectToElement and the
        /// DefaultSearchingDirections list are shared with the original rather than cloned.
        /// </summary>
        public override DetailInsertion<XYZ> GetCopy()
        {
            return new PointDetailInsertion(LayoutLocation, DoNotPlaceDetailInPointIfAnotherDetailExists)
            {
                Rotation = Rotation ,
                ConnectToElement =ConnectToElement ,
                SearchingDirection = SearchingDirection ,
                Translation = Translation ,
                Detail = Detail ,
                FaceSearchingLine = FaceSearchingLine , 
                InsertLocation = InsertLocation ,
                Face = Face , 
                ConnectedElementDirectionFromConnection = ConnectedElementDirectionFromConnection ,
                DefaultSearchingDirection = DefaultSearchingDirection ,
                DefaultSearchingDistance = DefaultSearchingDistance ,
                DefaultSearchingDirections = DefaultSearchingDirections ,
                HasToFlipWorkPlane = HasToFlipWorkPlane ,
                HasToFlipByProject = HasToFlipByProject ,
                HasToFlipFace = HasToFlipFace ,
                HasToFlipHand = HasToFlipHand , 
                _hasBeenFlipped = _hasBeenFlipped , 
                _isFacesInsideHost = _isFacesInsideHost , 
                TopByProject = TopByProject ,
                DoNotPlaceDetailInPointIfAnotherDetailExists = DoNotPlaceDetailInPointIfAnotherDetailExists ,
                PlaceOnHostSideValidator = PlaceOnHostSideValidator,
                HostConnectionEndData = HostConnectionEndData
            };
        }

        /// <summary>
        /// Order matters: the host is cut first when requested, the detail is then flipped, rotated
        /// and connected, and only after that are connected and nearby elements cut against the
        /// detail in its rotated position.
        /// </summary>
        public void ConnectToElements(ElementHost host, ConnTypeSettings connectionSettings, bool cutHost, SDRule rule)
        {
            if (cutHost)
            {
                CutHost(host, Detail, rule);
            }
            
            InitializeDetail(host, connectionSettings);

            CutElements(host, Detail, connectionSettings.CutConnectedElementWithDetailType);
        }

        /// <summary>
        /// Builds a line centred on LayoutLocation that reaches DefaultSearchingDistance to each
        /// side along the normalized default direction; with the default 0.01 and direction
        /// (0,0,5), it runs from 0.01 below the point to 0.01 above it.
        /// </summary>
        public Line GetDefaultFaceSearchingLine()
        {
            return Line.CreateBound(LayoutLocation - DefaultSearchingDirection.Normalize() * DefaultSearchingDistance,
                    LayoutLocation + DefaultSearchingDirection.Normalize() * DefaultSearchingDistance);
        }

        /// <summary>
        /// Finds the entry whose direction matches faceSearchingDirection under IsTwoPointsEqual
        /// and builds a one-sided line from LayoutLocation along it, as long as the entry's
        /// distance; for example, direction (1,0,0) with 0.5 ends at LayoutLocation+(0.5,0,0).
        /// </summary>
        public Line GetDefaultFaceSearchingLine(XYZ faceSearchingDirection)
        {
            try
            {
                var vec = DefaultSearchingDirections.Find(x => x.Item1.IsTwoPointsEqual(faceSearchingDirection));
                return Line.CreateBound(LayoutLocation, LayoutLocation + vec.Item1.Normalize() * vec.Item2);
            }
            catch
            {
                
            }
            // Reached when the lookup or the line creation throws, for example when no entry
            // matches and Find yields null, so callers receive a null line.
            return null;
        }

        private void InitializeDetail(ElementHost host, ConnTypeSettings connectionSettings)
        {
            _searchMaximalSearch = connectionSettings.MaximalSearchingDistance;
            if (DetailAsFamilyInstance != null)
            {
                // Resets the work plane to unflipped only when the instance allows flipping and
                // WorkPlaneIsAlreadyInCorrectPossition is false.
                if (DetailAsFamilyInstance.CanFlipWorkPlane && !WorkPlaneIsAlreadyInCorrectPossition)
                {
                    DetailAsFamilyInstance.IsWorkPlaneFlipped = false;
                }

                // Degrees to radians, e.g. 90 becomes π/2 ≈ 1.5708; a zero rotation skips the
                // whole rotation block.
                double angleInRad = Rotation / 180d * Math.PI;
                if (!angleInRad.IsDoublesEqual(0))
                {
                    var axis = FaceSearchingLine.ReverseLine();

                    // Regenerates so the orientations and location read below reflect earlier
                    // changes such as the work plane reset.
                    Detail.Document.RegenerateDocument();

                    
                    // The rotation axis runs perpendicular to both hand and facing orientations;
                    // with hand (1,0,0) and facing (0,1,0) it is (0,0,1).
                    var V = DetailAsFamilyInstance.HandOrientation.CrossProduct(DetailAsFamilyInstance.FacingOrientation);
                    var p = Detail.GetLocationPointPoint();
                    // Line-based details have no location point, so the midpoint of their location
                    // curve becomes the axis origin.
                    if (p==null)
                    {
                        p = Detail.GetLocationCurveCurve().GetMiddlePointOfCurve();
                    }
                    // The axis is an unbound line through that point along the cross product, and
                    // RotateElement turns the detail by angleInRad around it.
                    axis = LineUtils.NewLineUnbound(p, V);
                    
                    ElementTransformUtils.RotateElement(Detail.Document, Detail.Id, axis, angleInRad);
                }
            }

            if (ConnectToElement != null)
            {
                // Connection setup runs after the rotation, so it sees the detail in its rotated
                // position.
                ConnectToElement.InitializeConnectionToElement(host, this, connectionSettings.ConnectionType);
            }
        }

        /// <summary>
        /// Does nothing without a ConnectToElement. The switch covers the three types that cut a
        /// single pair; for any other type both elements stay null, the Cut call below does
        /// nothing, and the type-specific passes further down do the work.
        /// </summary>
        protected void CutElements(ElementHost host, Element detail, CutConnectedElementWithDetailType cutType)
        {
            if (ConnectToElement != null)
            {
                Element cutElement = null;
                Element cuttingElement = null;
                switch (cutType)
                {
                    case CutConnectedElementWithDetailType.FromDetail:
                    {
                        cutElement = ConnectToElement.ConnectTo;
                        cuttingElement = detail;
                        break;
                    }
                    case CutConnectedElementWithDetailType.FromConnectedElement:
                        {
                            cutElement = detail;
                            cuttingElement = ConnectToElement.ConnectTo;
                            break;
                        }
                   
                    case CutConnectedElementWithDetailType.HostOfConnectedElement:
                        {
                            // The host of the connected element is the one cut by the detail.
                            cutElement = ConnectToElement.ConnectTo.GetHostElement();
                            cuttingElement = detail;
                            break;
                        }
                }
                Cut(host , cutElement , cuttingElement);
               
                if (cutType == CutConnectedElementWithDetailType.ElementsFromConnectedElementLocation)
                {
                    if (ConnectToElement?.ConnectTo != null)
                    {
                        // Elements of the connected element's category found by the detail's
                        // bounding box are each cut by the detail, except the connected element
                        // itself and the host instance.
                        foreach (var el in detail.GetFilteredElementCollectorByBoundingBoxXYZ(false).OfCategoryId(ConnectToElement.ConnectTo.Category.Id).ToElements())
                        {
                            if (el.Id != ConnectToElement?.ConnectTo?.Id)
                            {
                                if (el.Id != host?.Element?.Instance?.Id)
                                {
                                    Cut(host, el, detail);
                                }
                            }
                        }
                    }
                }

                if (cutType == CutConnectedElementWithDetailType.ElementsRoundConnectedElementLocation)
                {
                    try
                    {
                        // A proximity cylinder at the connected element's location point selects
                        // intersecting elements, each cut by the detail; any exception ends this
                        // pass silently and leaves cuts already made in place.
                        var solid = ConnectToElement.ConnectTo.GetLocationPointPoint().GetProximityCylinder(0.1, 0.2);
                        var els = FilteredElementCollectorUtils.GetFilteredElementCollectorByElementFilter(detail.Document, new ElementIntersectsSolidFilter(solid), false).ToElements();
                        foreach (var el in els)
                        {
                            Cut(host, el, detail);
                        }
                    }
                    catch
                    {
                        
                    }
                }

                if (cutType == CutConnectedElementWithDetailType.ComponentsOfDetailFromDetailLocation)
                {
                    // The detail is cast to FamilyInstance to reach its subcomponents; each one
                    // gets a solid cut with the host instance and with the connected element
                    // whenever CantCutSolids returns true for that pair.
                    var subcomponents = (detail as FamilyInstance).GetSubComponents();
                    if (subcomponents.Any())
                    {
                        foreach (var Component in subcomponents)
                        {
                            if (host.Element.Instance.CantCutSolids(Component))
                            {
                                SolidSolidCutUtils.AddCutBetweenSolids(detail.Document , host.Element.Instance , Component, false);
                            }
                            if ((ConnectToElement.ConnectTo!=null) && ConnectToElement.ConnectTo.CantCutSolids(Component))
                            {
                                SolidSolidCutUtils.AddCutBetweenSolids(detail.Document , ConnectToElement.ConnectTo , Component, false);
                            }
                        }
                    }
                }

                if (cutType == CutConnectedElementWithDetailType.AllElementsCutInDetail)
                {
                    // Walls, floors and roofs found by the detail's bounding box are cut by the
                    // detail with void cuts only, because solid cuts are disabled for this pass.
                    var filColl = detail.GetFilteredElementCollectorByBoundingBoxXYZ(false);
                    var categories = new List<BuiltInCategory>();
                    categories.Add(BuiltInCategory.OST_Walls);
                    categories.Add(BuiltInCategory.OST_Floors);
                    categories.Add(BuiltInCategory.OST_Roofs);
                    foreach (var element in filColl.WherePasses(new ElementMulticategoryFilter(categories)).ToElements())
                    {
                        Cut(host, element, detail , false);
                    }
                }
            }
        }

        /// <summary>
        /// Tries an instance void cut first when CantCutVoids returns true for the pair, and
        /// otherwise a solid-solid cut when allowed and CantCutSolids returns true. A null element
        /// on either side does nothing. Any exception is swallowed, so a failed pair does not
        /// interrupt the loops in CutElements. Cuts are made in the host's current project
        /// document.
        /// </summary>
        private static void Cut(ElementHost host,Element cutElement, Element cutingElement ,bool allowCutWithSolid = true)
        {
            try
            {
                if ((cutElement != null) && (cutingElement != null))
                {
                    if (cutElement.CantCutVoids(cutingElement))
                    {
                        InstanceVoidCutUtils.AddInstanceVoidCut(host.Element.CurrentProjectDocument, cutElement, cutingElement);
                    }
                    else if (allowCutWithSolid && cutElement.CantCutSolids(cutingElement))
                    {
                        SolidSolidCutUtils.AddCutBetweenSolids(host.Element.CurrentProjectDocument, cutElement, cutingElement, false);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
