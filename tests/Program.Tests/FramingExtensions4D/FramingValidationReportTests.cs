/*
 * Checks the validation the framing command runs before framing. LayersToFrameProvider gives each
 * host's layers of the requested framing type, and each layer carries a validation result.
 * PreFrameValidationVm turns the failing layers into report rows that name the parent wall, a
 * message key and a resolution key. The two walls fail for different reasons, each on its one
 * layer.
 */
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Xunit;
using static Program.Tests.FramingExtensions4D.Walls;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>
    /// Walls that can't be framed, as the framing command finds their layers before framing and
    /// lists them in its validation report.
    /// </summary>
    public class FramingValidationReportTests
    {
        [Fact]
        public void A_framed_layer_without_material_or_with_framing_switched_off_is_reported_and_skipped()
        {
            var doc = new Document();
            // Builds a one-layer structural wall type and stores framing info on it with
            // PersistOn; the layer is marked Frame so the provider picks it up, and CreateWall is
            // the framing switch under test.
            WallType LinkedType(ElementId material, bool frame)
            {
                var type = WallType(doc, (0.3, MaterialFunctionAssignment.Structure, material));
                var link = new HostObjectAttrbutesAndLayerInfo(type);
                link.LayerInfo[0].FramingLayerType = FrameLayerType.Frame;
                link.LayerInfo[0].CreateWall = frame;
                link.PersistOn(type);
                return type;
            }
            // An invalid material id with framing on gives the no-material case.
            var noMaterial = new FramingHost(Wall(doc, LinkedType(ElementId.InvalidElementId, true), XYZ.Zero, new XYZ(10, 0, 0), 8));
            // This layer has a real material but framing switched off.
            var switchedOff = new FramingHost(Wall(doc, LinkedType(Material(doc, "Studs"), false), new XYZ(0, 5, 0), new XYZ(10, 5, 0), 8));

            // The provider is built with null for every argument after the document.
            var provider = new LayersToFrameProvider(doc, null, null);
            // Only Frame layers are requested; each wall yields one, so the list keeps the walls'
            // order.
            var layers = new[] { noMaterial, switchedOff }.SelectMany(h => provider.GetLayersToFrame(h, new[] { FrameLayerType.Frame })).ToList();
            var report = new PreFrameValidationVm(layers, new ValidationSummaryInfo()).Items;

            Assert.Equal(new[] { PreFrameValidationError.LayerHasNoMaterialAssigned, PreFrameValidationError.LayerFramingIsDisabled }, layers.Select(x => x.ValidationResult).ToArray());
            // A layer that fails validation is given no framing configuration.
            Assert.All(layers, x => Assert.Null(x.LayerFramingConfig));
            Assert.Equal(new[] { noMaterial.ParentHost.Id.ToString(), switchedOff.ParentHost.Id.ToString() }, report.Select(x => x.ElementId));
            // The rows follow the layer order, each with a message key named after its error, and
            // both carry the same skip resolution key.
            Assert.Equal(new[] { "globalMessageLayerHasNoMaterialAssigned", "globalMessageLayerFramingIsDisabled" }, report.Select(x => x.Message));
            Assert.All(report, x => Assert.Equal("globalCaptionSkipFrame", x.Resolution));
        }
    }
}
