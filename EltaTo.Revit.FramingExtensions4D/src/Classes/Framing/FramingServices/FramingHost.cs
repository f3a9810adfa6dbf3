/*
 * Wraps an element picked for framing, keeping both that element and the host object it comes
 * from, and answers geometry and category questions about it. A general element gets its parent
 * host resolved at construction, and its frame vectors are built from that host on the first read
 * of Fv. A truss gets no parent host, and its vectors are computed at once from its location line.
 * Category checks, lazily built vectors and merged-part lookups read ParentHost, so they rely on
 * it having been set. The merged-part helpers catch any exception and return what they have
 * gathered, or an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.Analyzers;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Host;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.GeometryAnalyzer.ValueObjects;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public class FramingHost
    {
        /// <summary>
        /// Set at once by the truss constructor; otherwise filled from ParentHost on the first read
        /// of Fv.
        /// </summary>
        private FrameVectors _fv;
        /// <summary>
        /// The direct host element is the element the user selected and it can be a wall, floor, roof or PART whtas in the first case the Pare bost is the same as the 
        /// direct host.
        /// The HostObject is the first host object. If direct host is a wall - then the HostObject is wall, in case of part, the host is the wall that generatred the part.
        /// </summary>
        /// <param name="frameHost"></param>
        public FramingHost(Element frameHost)
        {
            ParentHost = frameHost.GetParentHostObject();
            DirectFrameHost = frameHost;
            Document = frameHost.Document;
            UniqueId = DirectFrameHost.UniqueId;
        }

        /// <summary>
        /// ParentHost stays null here, so GetParentHostOrMainElement returns the truss itself.
        /// </summary>
        public FramingHost(Truss frameHost)
        {
            DirectFrameHost = frameHost;
            Document = frameHost.Document;
            UniqueId = DirectFrameHost.UniqueId;
            var beamLocation = frameHost.GetVectorOfElementLocationLine().Normalize();

            XYZ x = beamLocation.Normalize();
            // The horizontal side axis is the line direction crossed with Z; for example, a line
            // along (1,0,0) gives (1,0,0)×(0,0,1) = (0,-1,0).
            XYZ y = x.CrossProduct(XYZ.BasisZ).Normalize();
            _fv = new FrameVectors(FrameVectorBase.Create(y,x,XYZ.BasisZ));
        }
       
        public Element DirectFrameHost { get; set; }
        public HostObject ParentHost { get; set; }
        public Element GetParentHostOrMainElement()
        {
            // Falls back to the selected element when no parent host was resolved, as with a
            // truss.
            return ParentHost ?? DirectFrameHost;
        }
        /// <summary>
        /// True only when the chosen element's location is a curve that is an arc; a null element
        /// or a non-curve location gives false.
        /// </summary>
        public bool IsArc(bool fromParentHost = true) => (fromParentHost ? GetParentHostOrMainElement() : DirectFrameHost)?.Location is LocationCurve { Curve: Arc };
        public Document Document { get; set; }
        public FrameVectors Fv
        {
            get
            {

                // Lazy creation uses ParentHost, so for a non-truss it depends on the parent host
                // resolved in the element constructor.
                if (_fv == null)
                {
                    _fv = new FrameVectors(this.ParentHost);
                }

                return _fv;
            }
            set
            {
                _fv = value;
            }
        }

        public string UniqueId { get; set; }


        public Face GetFaceForOpeningAnalysis(bool useCurrentLayerCenter = false, Plane currentLayerFrame = null)
        {
            // Walls, floors and roofs take the face from the parent host, optionally cut at the
            // layer plane; a part uses its own largest face along the frame normal.
            if (DirectFrameHost is HostObject)
            {
                if (useCurrentLayerCenter && currentLayerFrame != null)
                {
                    Face cut = new ReintersectOnLayerByPlane().CutWithPlaneGetTopFace(ParentHost, currentLayerFrame);
                    // If the plane cut yields no face, the host's own opening-analysis face is
                    // used instead.
                    if(cut != null)
                    {
                        return cut;
                    }
                }
                // The 'as PlanarFace' cast gives null when that face is not planar.
                return this.ParentHost.GetFaceForOpeningAnalysis() as PlanarFace;
            }
            else
            {
                return DirectFrameHost.GetBiggestFaceByDirection(Fv.Normal);
            }
        }
        public bool IsPart()
        {
            return DirectFrameHost is Part;
        }
        public void GetAllPartMergedHosts()
        {
            if (this.IsPart())
            {
                var part = (this.DirectFrameHost as Part);
                if (part != null)
                {
                    if (PartUtils.IsMergedPart(part))
                    {
                        this.GetMergedParentHostsWithoutMain();
                    }
                }


            }
        }

        public bool IsFloorRoof()
        {
            return ParentHost.IsElementOfCategory(BuiltInCategory.OST_Floors, BuiltInCategory.OST_Roofs);
        }
        public bool IsWall()
        {
            return ParentHost.IsElementOfCategory(BuiltInCategory.OST_Walls);
        }

        public bool IsSlabShapeEditedAndFrameHorizontally()
        {
            return HostObjectUtilities.IsSlabShapeEditedAndFrameHorizontally(ParentHost);
        }

        /// <summary>
        /// Measures the angle between BottomToTop and its projection onto XY with Z set to 0, so a
        /// horizontal frame direction gives 0; any exception also returns 0.
        /// </summary>
        public double GetFrameHostSlope()
        {
            try
            {
                //Get vectors projected to XY view (with 0 Z) and calculate the angle between them.
                XYZ basePointProjectedArrowTipXY = PointUtils.GetXYZWithZ(Fv.BottomToTop, 0);
                XYZ topToBottom = Fv.BottomToTop;

                return AngleUtils.GetRealAngle(basePointProjectedArrowTipXY, topToBottom);
            }
            catch { }
            return 0;
        }
       
        public List<Element> GetMergedParentHostsWithoutMain()
        {
            try
            {
                // Takes the host of each part merged into the selected part, removes duplicates by
                // id, and drops the main parent host; any failure returns an empty list.
                return PartUtils.GetMergedParts(DirectFrameHost as Part).Select(x => (this.Document.GetElement(x) as Part).GetPartsHost()).DistinctByExt(x => x.Id).Where(x => x.Id != this.ParentHost.Id).ToList();
            }
            catch { }
            return new List<Element>();
        }

        public List<ElementId> GetMergedParentHostsWithoutMainInserts()
        {
            List<ElementId> inserts = new List<ElementId>();
            // An exception ends the loop but keeps the inserts collected from earlier hosts.
            try
            {
                foreach (var host in this.GetMergedParentHostsWithoutMain())
                {
                    inserts.AddRange(BaseProfileManager.GetHostObjectInserts(host as HostObject, true));
                }
            }
            catch { }
            return inserts;
        }
    }

}
