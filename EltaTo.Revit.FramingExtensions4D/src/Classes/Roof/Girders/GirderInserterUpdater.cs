/*
 * Creates a new roof girder, or updates an existing one, from data pulled from a provider, then
 * writes that data back onto the element through a persistence schema. Insert places a beam on the
 * location curve with the chosen symbol and regenerates. It then centres the beam, applies
 * parameters and marks, regenerates again, cuts the beam against surrounding beams and saves.
 * Modify swaps the type when it differs, moves the existing curve, regenerates, recentres,
 * reapplies parameters and saves. Both methods return false when the provider yields nothing or
 * any step throws. Both property providers must be set before either call.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils.PersistanceUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders
{
    public class GirderInserterUpdater
    {
        /// <summary>
        /// Document wrapper, used here for Doc and for regenerating between steps.
        /// </summary>
        private DocumentContainer _docH;

        /// <summary>
        /// Έυτε εισαγωγή ή Ενημέρωση μίας δοκού κορυφής.
        /// </summary>
        private IProvider<GirderInsertionData> _girderInsertionDataProvider;
        /// <summary>
        /// The constructor does not set this; if it is null, the save step throws inside the try
        /// and the call returns false.
        /// </summary>
        public IProvider<GeneralElementSchema<GirderInsertionInfo>> GirderPersistanceSchemaProvider { get; set; }

        /// <summary>
        /// Turns the insertion data into the info record that is saved on the element.
        /// </summary>
        public IValueProvider<GirderInsertionData, GirderInsertionInfo> GirderInsertionInfoProvider{get;set;}

        /// <summary>
        /// May be null, in which case both methods skip parameter writing through the ?. calls.
        /// </summary>
        public IValueSetter<Element, GirderInsertionData> _inserterGirderParametersSetter {get;set;}


        public GirderInserterUpdater(DocumentContainer docH, IProvider<GirderInsertionData> girderInsertionDataProvider,
            IValueSetter<Element, GirderInsertionData> inserterGirderParametersSetter)
        {
            _docH = docH;
            _girderInsertionDataProvider = girderInsertionDataProvider;
            _inserterGirderParametersSetter = inserterGirderParametersSetter;
        }

        public bool Insert()
        {
            bool bRet = false;

            try
            {
                // A null result ends the call with false and no document changes.
                var insertionData = _girderInsertionDataProvider.Provide();
                if (insertionData != null)
                {

                    var element = ElementUtils.BeamUtils.Insert(_docH.Doc, insertionData.LC, insertionData.GirderSymbol as FamilySymbol);

                    if (element!= null)
                    {
                        // Κάνει Regenerate το document γιατί υπάρχουν αλλαγές.
                        _docH.RegenerateDocument();

                        // Centring comes before the parameter setter, so any values the setter
                        // writes are applied last.
                        FramingRoofHipValleyGirderSleeperJustificationSetter.SetCenterParameters(element);

                        _inserterGirderParametersSetter?.SetValue(element, insertionData);

                        // Get the marks after the structuue is known
                        insertionData.Config?.MarkConfig?.Marks?.Apply(element,
                            ElementUtils.RoofBeamType.Girder);

                        // Cut and join  merma
                        _docH.RegenerateDocument();

                      
                        // Only Insert cuts against neighbouring beams; Modify does not repeat this
                        // step.
                        MultiHostCutBeamsService.CutBeamWithAroundBeams(element);
                        // If this line throws, the beam stays in the document but Insert still
                        // returns false.
                        GirderPersistanceSchemaProvider.Provide().SaveInfo(element, GirderInsertionInfoProvider.Provide(insertionData));

                        bRet = true;
                    }
                }
            }
            catch
            {
                
            }

            return bRet;

        }


        public bool Modify()
        {
            bool bRet = false;

            try
            {
                var insertionData = _girderInsertionDataProvider.Provide();

                if (insertionData != null)
                {
                    // Compares symbols by UniqueId. If GirderInstance is not a FamilyInstance, the
                    // left side is null and never equals the symbol id, so the type is always
                    // changed.
                    if ((insertionData.GirderInstance as FamilyInstance)?.Symbol.UniqueId !=
                        insertionData.GirderSymbol.UniqueId)
                    {
                        insertionData.GirderInstance.ChangeTypeId(insertionData.GirderSymbol.Id);
                    }

                    // Assigning Curve moves the existing beam onto the new line instead of
                    // creating another element.
                    EltaTo.Geometry.LocationUtils.GetLocationCurve(insertionData.GirderInstance).Curve = insertionData.LC;

                    _docH.RegenerateDocument();
                    FramingRoofHipValleyGirderSleeperJustificationSetter.SetCenterParameters(
                        insertionData.GirderInstance as FamilyInstance);

                    _inserterGirderParametersSetter?.SetValue(insertionData.GirderInstance, insertionData);

                    GirderPersistanceSchemaProvider.Provide().SaveInfo(insertionData.GirderInstance, GirderInsertionInfoProvider.Provide(insertionData));

                    bRet = true;

                }
            }
            catch
            {
                
            }

            return bRet;
        }
    }
}
