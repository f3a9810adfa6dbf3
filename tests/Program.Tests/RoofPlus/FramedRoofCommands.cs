using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Revit.RoofPlus;
using Program.Tests.FramingExtensions4D;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The roof commands run on roofs that the test builds, framed as the roof tool frames them.</summary>
    public abstract class FramedRoofCommands : RoofPlusCommands
    {
        // A roof 10 along the eave, rising 3 over 6, unless a test gives other corners before it builds the roof.
        protected XYZ[] Corners = { new XYZ(0, 0, 3), new XYZ(10, 0, 3), new XYZ(10, 6, 6), new XYZ(0, 6, 6) };

        /// <summary>
        /// What a test changes in the timber configuration the roof's layers are linked to (given its timber type), before
        /// it is stored.
        /// </summary>
        protected Action<FrameConfigurationInfo, FamilySymbol> ConfigureTimber;

        /// <summary>
        /// The roof, its top face and the layers of its type from the top, each of a timber material of its own,
        /// linked as its kind to a configuration of timber members 2 apart.
        /// </summary>
        protected RoofBase Roof(out PlanarFace face, params (double Width, MaterialFunctionAssignment Function, FrameLayerType Kind)[] layers) =>
            Roof(Corners, out face, layers);

        private RoofBase Roof(XYZ[] corners, out PlanarFace face, params (double Width, MaterialFunctionAssignment Function, FrameLayerType Kind)[] layers)
        {
            Core.SetStaticFieldsAndDirectories(Doc);
            var config = FramedWalls.TimberConfig(Doc, out var timber);
            config.DefaultCommonFramingSettings.ConfigType = ConfigurationType.Wood;
            timber.Family.FamilyPlacementType = FamilyPlacementType.CurveDrivenStructural;
            timber.Family.StructuralMaterialType = StructuralMaterialType.Wood;
            timber.AddParameter(new InternalDefinition("Usage", SpecTypeId.String.Text), StorageType.String).Set("Rafter");
            ConfigureTimber?.Invoke(config, timber);
            config.Persist();
            var type = new RoofType(Doc) { Name = "Roof type" };
            type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(layers
                .Select((x, i) => new CompoundStructureLayer(x.Width, x.Function, Walls.Material(Doc, i == 0 ? "Timber" : $"Timber {i + 1}"))).ToList()));
            var links = new HostObjectAttrbutesAndLayerInfo(type);
            for (int i = 0; i < layers.Length; i++)
            {
                // The first row is the virtual layer over the structure.
                links.LayerInfo[i + 1].FramingLayerType = layers[i].Kind;
                links.LayerInfo[i + 1].CreateWall = true;
                links.LayerInfo[i + 1].ConfigurationName = "Wood";
                links.LayerInfo[i + 1].ConfigurationGUID = config.GUID;
            }
            links.PersistOn(type);
            var top = new CurveLoop();
            for (int i = 0; i < 4; i++)
            {
                top.Append(Line.CreateBound(corners[i], corners[(i + 1) % 4]));
            }
            face = new PlanarFace(Plane.CreateByThreePoints(corners[0], corners[1], corners[2]), new[] { top });
            var roof = new RoofBase(Doc) { RoofType = type, Category = Category.GetCategory(Doc, BuiltInCategory.OST_Roofs) };
            roof.Geometry = new GeometryElement(new GeometryObject[] { new Solid(new Face[] { face }, null, 1) });
            return roof;
        }

        /// <summary>
        /// A roof of one layer 0.5 thick framed by the framing command: plates at eave and ridge, rafters 2 apart up the
        /// slope; the selection is left empty.
        /// </summary>
        protected RoofBase FramedRoof() => FramedRoof(XYZ.Zero, 10);

        /// <summary>A roof as FramedRoof's, moved by the shift and as long along the eave as given.</summary>
        protected RoofBase FramedRoof(XYZ shift, double eave)
        {
            var corners = Corners.Select(x => new XYZ(x.X == 0 ? 0 : eave, x.Y, x.Z) + shift).ToArray();
            var roof = Roof(corners, out _, (0.5, MaterialFunctionAssignment.Structure, FrameLayerType.Frame));
            Assert.Equal(Result.Succeeded, Run("cFrameAllLayers", roof));
            UiApp.ActiveUIDocument.Selection.SetElementIds(new ElementId[0]);
            return roof;
        }

        /// <summary>A roof of the roof's type and shape, moved by the offset, not framed.</summary>
        protected RoofBase RoofLike(RoofBase roof, XYZ offset) => RoofLike(roof, Transform.CreateTranslation(offset));

        /// <summary>A roof of the roof's type, its shape transformed, not framed.</summary>
        protected RoofBase RoofLike(RoofBase roof, Transform transform) => new RoofBase(Doc)
        {
            RoofType = roof.RoofType, Category = roof.Category, Geometry = roof.Geometry.GetTransformed(transform),
        };

        /// <summary>The framing members in the model, as family instances along their location lines.</summary>
        protected FamilyInstance[] Members() => new FilteredElementCollector(Doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
            .Where(x => x.Location is LocationCurve).ToArray();

        /// <summary>The members that run up the slope (not level), from left to right.</summary>
        protected FamilyInstance[] Rafters() => Members().Where(x => !IsLevel(x)).OrderBy(x => Start(x).X).ToArray();

        /// <summary>The level members (plates at eave and ridge), from the eave up.</summary>
        protected FamilyInstance[] Plates() => Members().Where(IsLevel).OrderBy(x => Start(x).Z).ToArray();

        protected static XYZ Start(FamilyInstance member) => ((LocationCurve)member.Location).Curve.GetEndPoint(0);

        private static bool IsLevel(FamilyInstance member)
        {
            var curve = ((LocationCurve)member.Location).Curve;
            return System.Math.Abs(curve.GetEndPoint(0).Z - curve.GetEndPoint(1).Z) < 1e-9;
        }

        /// <summary>The starts of the members of the host's stored frame, moved back by the offset, in order.</summary>
        protected string[] Starts(Element host, XYZ offset = null) => StoredFrame(host).GetAllFrameBeams(Doc)
            .Select(x => Start(x) - (offset ?? XYZ.Zero)).Select(x => $"{x.X:F6} {x.Y:F6} {x.Z:F6}").OrderBy(x => x).ToArray();

        /// <summary>
        /// A job run in the command's Core with the elements selected, past the window that asks for its settings (a
        /// window can't open here): the job is what the window's OK hands its settings to.
        /// </summary>
        protected Result RunPastWindow(Func<UIDocument, Result> job, params Element[] selected)
        {
            UiApp.ActiveUIDocument.Selection.SetElementIds(selected.Select(e => e.Id).ToList());
            return Run(new Job(job), "Job");
        }

        private class Job : ICommandStart
        {
            private readonly Func<UIDocument, Result> _job;

            public Job(Func<UIDocument, Result> job) => _job = job;

            public Result Start(UIApplication uiApp) => _job(uiApp.ActiveUIDocument);
        }

        /// <summary>The element (a new one when none is given) with one face, in the plane through the point across the normal.</summary>
        protected Element WithFace(XYZ normal, XYZ point, Element element = null)
        {
            element ??= new FamilyInstance(Doc);
            element.Geometry = new GeometryElement(new GeometryObject[]
            {
                new Solid(new Face[] { new PlanarFace(Plane.CreateByNormalAndOrigin(normal, point), new List<CurveLoop>()) }, null, 1)
            });
            return element;
        }

        /// <summary>The host's one stored frame.</summary>
        protected static TotalFrame StoredFrame(Element host) => new FramingHost(host).GetTotalFramesFromElement().Single();
    }
}
