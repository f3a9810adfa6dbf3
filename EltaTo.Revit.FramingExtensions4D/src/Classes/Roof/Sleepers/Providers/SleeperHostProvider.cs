/*
 * Asks the user to pick a roof face, which can lie in a linked document, as the host for sleepers,
 * and wraps it in a HostSplitM. The constructor prepares the localized prompt and the two
 * persistence schemas the model is created with. Provide then resolves the reference into a face,
 * its roof and, for links, the link transform. It builds the model only when the roof is in the
 * roofs category. A cancelled or invalid pick, or any exception, returns null.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.SplitExtentions.Persistance.Schemas;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System;
using EltaTo.Utilities.Extensions;
using EltaTo.SplitExtentions.Models;
using EltaTo.ElementUtils.StorageClasses;
using EltaTo.GeometryAnalyzer.Models;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Providers;

public class SleeperHostProvider : IProvider<HostSplitM>
{
    private DocumentContainer _docH;
    private LayerType _layerType = LayerType.Core;
    private BuiltInCategory _hostBic = BuiltInCategory.OST_Roofs;
    private string _messageSelectPrimary;
    private HostInfoPersistanceSchema _hostInfoPersistance;
    private LayoutCurvePersistanceSchema _curvePersistanceSchema;

    public SleeperHostProvider (DocumentContainer docH)
    {
        _docH = docH;
        _messageSelectPrimary = Localization.GetString("messageSelectRoofFaceForSleeper", "Select roof face for sleeper");
        _hostInfoPersistance = HostInfoPersistanceSchema.CreateRoofSplitHostDataSchema();
        _curvePersistanceSchema = LayoutCurvePersistanceSchema.CreatePanelingLayoutCurveDataSchema();
    }

    public HostSplitM Provide ()
    {
        HostSplitM hostModel = null;
        try
        {
            // Limits picks to roof faces of the core layer across the container's documents.
            var selectionFilter = new RoofFaceSelectionFilter(_docH.AllDocuments, _layerType);

            var reference = SelectionUtils.PromptUserToSelectAndGetReference(_docH.UiApp, ObjectType.Face, selectionFilter, _messageSelectPrimary);

            if (reference != null)
            {
                Transform transformForLinkedCase = null;

                HostObject roofBase = null;

                var faceFromRef = RoofUtilities.GetFaceAndRoofByReference(_docH.AllDocuments, reference, _layerType, ref roofBase, ref transformForLinkedCase);

                // The category is compared by numeric id against OST_Roofs, so other host objects
                // returned by the lookup are rejected.
                if ((roofBase != null) && (roofBase.Category != null) && (roofBase.Category.Id.IntOrLong() == (long)_hostBic) && (faceFromRef != null))
                {
                    var faceInfo = new FaceInfo(faceFromRef, reference, roofBase, transformForLinkedCase);
                    // The as cast gives null for a roof-category host that is not a RoofBase.
                    hostModel = HostSplitM.Create(_docH, roofBase as RoofBase, faceInfo, _hostInfoPersistance, _curvePersistanceSchema, transformForLinkedCase, _layerType, hostCanBeSplit: false, canHaveHole: true);
                }
            }
        }
        catch (Exception e)
        {
        }

        return hostModel;
    }
}
