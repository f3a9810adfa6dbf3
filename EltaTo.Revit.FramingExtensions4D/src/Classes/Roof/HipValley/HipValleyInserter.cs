/*
 * Places hip, valley and ridge framing beams along the edge beams found by a RoofAnalyzer, and
 * keeps a record in extensible storage of what it placed so later runs can find and replace those
 * beams. InsertRoofBeams drives the whole run: it works out the target layer and its depth below
 * the roof's top face, loads or creates the stored record for this host and layer, deletes old
 * beams according to the type filter, inserts each edge beam, and then persists the record. For
 * each edge beam, InserBeam picks a family type from the config, lowers the edge line to the layer
 * center, may trim it, and calls InsertBeam once or twice. InsertBeam deletes the matching earlier
 * beam, then creates the instance, sets its parameters and logs it in the record. The static
 * helpers narrow a list of family symbols to those suitable for a roof beam type.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using EltaTo.BimCore.Models.Parameters;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.PersistanceUtils;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.Analyzers;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Repository;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using HostObjectAttrbutesAndLayerInfo = Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    /// <summary>
    /// Instance state is filled in by InsertRoofBeams before any beam is placed, so InserBeam and
    /// InsertBeam depend on that call order and are not usable on their own.
    /// </summary>
    public class HipValleyInserter
    {
        private RafterInsertionConfig _insertionConfig { get; set; }
        private readonly Document _doc;
        private readonly RoofAnalyzer _roofAnalyzer;
        /// <summary>
        /// Depth from the roof's top face to the middle of the target layer, measured perpendicular
        /// to the roof, recomputed by InitLayerData on each run; it stays 0 when the layer is not
        /// found.
        /// </summary>
        private double _distanceFromTopFaceToCurrentLayerCenter = 0;        
        /// <summary>
        /// Stored record for this host, layer and frame layer type; it must be assigned before
        /// InsertBeam runs, because InsertBeam dereferences it without a null check.
        /// </summary>
        private DataStorageAndEntityAndValue<HipValleyInsertedData> _insertedHipValleyData;
        private readonly HipValleyConfigRepository _hipValleyConfigRepository;
        /// <summary>
        /// Decides which roof beam types this run places; whether it accepts Ridge also switches
        /// the cleanup mode in InsertRoofBeams and turns on cutting in InsertBeam.
        /// </summary>
        private readonly Predicate<RoofBeamType> _roofBeamTypeFilter;
        /// <summary>
        /// Optional per-beam check, assigned only by the longer constructor; when it is null, no
        /// extra check is made.
        /// </summary>
        private readonly Func<RoofBeamM, RoofAnalyzer, bool> _allowRidgeFilter;

        private HostObjectLayerConfigVM _currentLayer;
        private string _compoundStructureLayerGuid;
        private string _formCaption;
        /// <summary>
        /// The initializer value is always replaced by the constructor argument.
        /// </summary>
        private readonly FrameLayerType _currentFrameLayerType=FrameLayerType.Frame;

        IValueProvider<RoofAnalyzer, List<ValueAndParamInfo>> _parametersToCopyProvider;

        /// <summary>
        /// Runs the shorter constructor first, then adds the per-beam check.
        /// </summary>
        public HipValleyInserter(Document doc, RafterInsertionConfig insertionConfig, RoofAnalyzer roofAnalyzer,HipValleyConfigRepository hipValleyConfigRepository,
            Predicate<RoofBeamType> roofBeamTypeFilter,Func<RoofBeamM, RoofAnalyzer, bool> allowRidgeFilter, FrameLayerType allowedFrameLayerType,
            string formCaption
            ) :this(doc, insertionConfig, roofAnalyzer, hipValleyConfigRepository, roofBeamTypeFilter, allowedFrameLayerType, formCaption)
        {
            _allowRidgeFilter =allowRidgeFilter;
        }


        /// <summary>
        /// Builds the parameter provider up front, so every instance placed in a run receives the
        /// parameters it supplies.
        /// </summary>
        public HipValleyInserter(Document doc, RafterInsertionConfig insertionConfig, RoofAnalyzer roofAnalyzer, 
            HipValleyConfigRepository hipValleyConfigRepository, Predicate<RoofBeamType> roofBeamTypeFilter, 
            FrameLayerType allowedFrameLayerType,string formCaption)
        {
            _formCaption = formCaption;
            _insertionConfig = insertionConfig;
            _doc = doc;
            _roofAnalyzer = roofAnalyzer;
            _hipValleyConfigRepository = hipValleyConfigRepository;
            _roofBeamTypeFilter = roofBeamTypeFilter;
            _currentFrameLayerType = allowedFrameLayerType;
            _parametersToCopyProvider = new HipValleyParamsProvider();
        }


        /// <summary>
        /// Returns an empty list when the analyzer has no edge beams, and returns null only when a
        /// siding run finds no matching layer.
        /// </summary>
        public List<RoofBeamMInserted> InsertRoofBeams(bool deleteExisting=true)
        {
            List<RoofBeamMInserted> insertedBeams = new List<RoofBeamMInserted>();
            if (!_roofAnalyzer.RoofEdgeBeams.IsNullOrEmptyIList())
            {
                _currentLayer = InitLayerData();
                // A missing layer stops the run only for Siding; for other layer types the run
                // goes on with a null layer, a depth of 0 and a layer GUID built from null inputs.
                if (_currentLayer == null && _currentFrameLayerType==FrameLayerType.Siding)
                {
                    MessageBoxUtilities.ShowMessage1("No Roofing Layer in Roof.", MessageBoxIcon.Warning, true, false);
                    return null;
                }
                _compoundStructureLayerGuid = HostObjectLayerForConfig.GetLayerGuid(_currentLayer?.TmpLayerInfo, _currentLayer?.PersistedMaterial?.MaterialElementId);
                _insertedHipValleyData = GetInsertedHipValleyRidgeData(_roofAnalyzer.HostModel.Guid,_doc, _compoundStructureLayerGuid);
                // When Ridge is accepted, only obsolete beams and beams with invalid face data are
                // removed; otherwise earlier beams of the filtered types on this layer are
                // removed, but only if deleteExisting is true.
                if (_roofBeamTypeFilter(RoofBeamType.Ridge))
                {
                    _insertedHipValleyData.Value.ObsoletedDelete(_doc);
                    _insertedHipValleyData.Value.DeleteBeamsWithInvalidFaceInfo(_doc,_roofBeamTypeFilter);
                }
                else if(deleteExisting)
                {
                    _insertedHipValleyData.Value.DeleteAlreadyExisting(_doc, _roofBeamTypeFilter, _compoundStructureLayerGuid, _currentFrameLayerType);
                }
                foreach (var beam in _roofAnalyzer.RoofEdgeBeams)
                {
                    var inserted = InserBeam(beam);
                    if (!inserted.IsNullOrEmptyIList())
                    {
                        insertedBeams.AddRange(inserted);
                    }
                }
                // The record is saved once, after every insertion, so deletions and new entries
                // are written together to the found or newly created DataStorage.
                _insertedHipValleyData.Value.Persist(_doc, _insertedHipValleyData.StorageAndEntity.DataStorage);
            }
            return insertedBeams;
            
        }

        /// <summary>
        /// Any exception during the lookup is swallowed and treated as no match. When nothing
        /// matches, a new DataStorage element is created in the document, so the caller needs an
        /// open transaction, and it is paired with a null entity and a fresh record.
        /// </summary>
        private DataStorageAndEntityAndValue<HipValleyInsertedData> GetInsertedHipValleyRidgeData(string hostUid, Document doc, string compoundStructureLayerGuid) 
        {
            DataStorageAndEntityAndValue<HipValleyInsertedData> data = null;
            try
            {
                data = HipValleyPeristance.GetAllDataStoragesWithEntities<HipValleyInsertedData>(doc).Find(x => x.Value.IsEqual(hostUid, compoundStructureLayerGuid, _currentFrameLayerType));
            }
            catch 
            { }
            
            if (data == null)
            {
                data = new DataStorageAndEntityAndValue<HipValleyInsertedData>(
                    new DataStorageAndEntity(DataStorage.Create(doc),null), 
                    new HipValleyInsertedData() 
                    { 
                        HostGuid= hostUid ,
                        CompoundStructureLayerGuid = compoundStructureLayerGuid, 
                    }
                    );
            }
            return data;
        }

        /// <summary>
        /// Adds the full thickness of each layer before the first layer of the current frame type,
        /// plus half of that layer. Example: thicknesses 0.1 and 0.3 followed by a 0.2 target layer
        /// give 0.1 + 0.3 + 0.1 = 0.5.
        /// </summary>
        private HostObjectLayerConfigVM InitLayerData()
        {
            _distanceFromTopFaceToCurrentLayerCenter = 0;
            var layerInfo = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(_roofAnalyzer.HostModel.HostElement.GetHostObjectType());
            if (layerInfo != null)
            {
                var currentLayer = layerInfo.LayerInfo.FirstOrDefault(x=>x.FramingLayerType==_currentFrameLayerType);
                if(currentLayer!= null)
                {
                    foreach (var layer in layerInfo.LayerInfo)
                    {
                        if (layer.FramingLayerType == _currentFrameLayerType)
                        {
                            _distanceFromTopFaceToCurrentLayerCenter += layer.ThickensApi / 2;
                            break;
                        }
                        else
                        {
                            _distanceFromTopFaceToCurrentLayerCenter += layer.ThickensApi;
                        }
                    }
                    return currentLayer;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null when the beam type is filtered out, when no family symbol resolves, when
        /// the transformed edge curve is not a Line, when any exception is thrown, or when a double
        /// insert does not produce both sides.
        /// </summary>
        private List<RoofBeamMInserted> InserBeam(RoofBeamM beam)
        {
            try
            {
                if (!_roofBeamTypeFilter(beam.RoofbeamType))
                    return null;
                if (_allowRidgeFilter != null && !_allowRidgeFilter(beam, _roofAnalyzer))
                    return null;

                bool isDoubleInsertPossible;   
                var beamType = GetSymbol(beam.RoofbeamType, out isDoubleInsertPossible);
                if (beamType != null)
                {
                    if (beam.LCTransformed is Line line1)
                    {
                        var roofSlope = beam.GetRoofSlope();
                        // Converts the perpendicular layer depth into a vertical drop along the
                        // slope; for example, a depth of 0.5 on a slope whose cosine is 0.5 gives
                        // a drop of 1.0.
                        var translationMagnitude = _distanceFromTopFaceToCurrentLayerCenter / DoubleUtilities.SafeCos(roofSlope);
                        // The trimming plane uses the left face's bottom-to-top vector, or the
                        // right face's if the left is missing, as its normal, and it passes
                        // through the start of the edge line before that line is lowered.
                        var normalFace = beam.LeftFace?.FaceVectors?.BottomToTop;
                        Plane trimmingPlane = null;
                        if (normalFace == null)
                            normalFace = beam.RightFace?.FaceVectors?.BottomToTop;
                        if (normalFace != null)
                            trimmingPlane = Plane.CreateByNormalAndOrigin(normalFace, line1.GetEndPoint(0));

                        // The line is moved straight down along global Z by the drop computed
                        // above, so the beam lies at the layer center instead of on the top face.
                        line1 = line1.CreateTransformed(Transform.CreateTranslation(XYZ.BasisZ.Negate()* translationMagnitude)) as Line;
                        var verticalStartCut = beamType.GetParameterValueAsBooleanNullable("Vertical_Start_Cut");

                        // Trimming happens only when the type's parameter exists and is explicitly
                        // false, and only for hips and valleys; a missing parameter or a true
                        // value leaves the line untrimmed.
                        if (verticalStartCut != null && verticalStartCut == false)
                        {
                            if (trimmingPlane != null &&
                                (beam.RoofbeamType == RoofBeamType.Hip || beam.RoofbeamType == RoofBeamType.Valley))
                            {
                                {
                                    line1 = LineUtils.TrimLineToPlane(line1, trimmingPlane, true);
                                }
                            }
                        }
                        // A double insert places two instances on the same line, tagged left and
                        // right. The result is null unless both are created, even though one side
                        // may already have been placed and logged.
                        if (isDoubleInsertPossible)
                        {
                            var leftInserted = InsertBeam(beam, line1, beamType, HipValleyBeamInsertedPossition.MultipleLeft);
                            var rightInserted = InsertBeam(beam, line1, beamType, HipValleyBeamInsertedPossition.MultipleRight);
                            if (leftInserted != null && rightInserted != null)
                            {
                                return new List<RoofBeamMInserted>()
                                    { new RoofBeamMInserted(beam, leftInserted),
                                    new RoofBeamMInserted(beam, rightInserted) };
                            }
                        }
                        else
                        {
                            var inserted = InsertBeam(beam, line1, beamType, HipValleyBeamInsertedPossition.SingleCenter);
                            if(inserted!=null)
                                return new List<RoofBeamMInserted>()
                                    { new RoofBeamMInserted(beam, inserted)  };
                        }
                    }
                }
            }
            catch
            { }
            return null;
        }

        /// <summary>
        /// Removes an earlier beam recorded for the same edge beam and position before creating the
        /// new one, so a rerun replaces beams instead of stacking them; the last argument is true
        /// only when this run does not place ridges.
        /// </summary>
        private Autodesk.Revit.DB.Element InsertBeam(RoofBeamM beam, Line insertLineOnTopFace, FamilySymbol fs, HipValleyBeamInsertedPossition insertPossition)
        {
            _insertedHipValleyData.Value.DeleteEqualBeam(beam, _doc,insertPossition, !_roofBeamTypeFilter(RoofBeamType.Ridge));

            var beamInstance = BeamUtils.Insert(_doc, insertLineOnTopFace, fs, false);
            if (beamInstance != null)
            {
                // The instance is logged by UniqueId right after creation, before its parameters
                // are set, so the record lists it even if a later step throws.
                _insertedHipValleyData.Value.InsertedHipValleyBeams.Add(new HipValleyBeamInsertedData(beamInstance.UniqueId, beam, insertPossition));
                SetParameters(beam, beamInstance);
                _roofAnalyzer.ApplyBeamParameters(beam, beamInstance);
                // Both brace flags are written on every instance, so a SingleCenter beam ends up
                // with left and right both false.
                beamInstance.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, insertPossition == HipValleyBeamInsertedPossition.MultipleLeft);
                beamInstance.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, insertPossition == HipValleyBeamInsertedPossition.MultipleRight);

                if (_currentLayer != null)
                {
                    BeamCreator.SetCurentLayerWidth(beamInstance, _currentLayer.LayerThicknes);
                }
                // Regeneration comes first so that the new ridge beam's geometry is current when
                // the surrounding beams are cut.
                if (_roofBeamTypeFilter(RoofBeamType.Ridge))
                {
                    //to mark this beam is "ridge" new edge beam which can cut hips and valleys beams, so no depend on host id and compoundStrLayerGuid
                    beamInstance.Document.RegenerateDocument();
                    MultiHostCutBeamsService.CutBeamWithAroundBeams(beamInstance);
                }

                // Copies the values the provider reads from the analyzer onto the instance; a null
                // or empty result skips this step.
                var parametersToSet = _parametersToCopyProvider?.Provide(_roofAnalyzer);

                if (!parametersToSet.IsNullOrEmptyIList())
                {
                    parametersToSet.ForEach(x=>x.P.ParameterProvider.SetValue(beamInstance,x.Value));
                }
            }
            return beamInstance;
        }



        /// <summary>
        /// Writes the left and right roof slopes, applies center justification, and applies marks
        /// only when the insertion config carries a mark configuration.
        /// </summary>
        private void SetParameters(RoofBeamM beam, FamilyInstance beamInstance)
        {
            FramingParameterUtils.SetParameterValue(beamInstance, "#Slope_Angle_Left", beam.GetLeftSlope());
            FramingParameterUtils.SetParameterValue(beamInstance, "#Slope_Angle_Right", beam.GetRightSlope());
            FramingRoofHipValleyGirderSleeperJustificationSetter.SetCenterParameters(beamInstance);
            _insertionConfig?.MarkConfig?.Marks?.Apply(beamInstance,beam.RoofbeamType);
        }

        /// <summary>
        /// The insertion config is used first, and the repository default only when that is
        /// missing. Ridge types never report a double position, and every type other than Hip and
        /// Ridge resolves to the valley type. An element that is not a FamilySymbol yields null.
        /// </summary>
        private FamilySymbol GetSymbol(RoofBeamType beamRoofbeamType, out bool isDoublePossition)
        {
            isDoublePossition = false;
            var config = _insertionConfig?.Config;
            if (config == null)
            {
                config = _hipValleyConfigRepository.GetDefaultConfiggg();
            }
                
            if (config!=null)
            {
                if (beamRoofbeamType == RoofBeamType.Hip)
                {
                    isDoublePossition = config.DoubleHip;
                    return CollectorUtils.GetElement(_doc,config.HipType.TypeUID) as FamilySymbol;
                }
                else if (beamRoofbeamType == RoofBeamType.Ridge)
                {
                    return CollectorUtils.GetElement(_doc, config.RidgeType.TypeUID) as FamilySymbol;
                }
                else
                {
                    isDoublePossition = config.DoubleValley;
                    return CollectorUtils.GetElement(_doc,config.ValleyType.TypeUID) as FamilySymbol;
                }
            }
            return null;
        }
        /// <summary>
        /// Hip, Valley and Ridge match only on the exact Usage text and may return an empty list.
        /// Girder and Sleeper fall back to family-name filtering when no Usage matches, and every
        /// other type uses family names only.
        /// </summary>
        public static List<FamilySymbol> GetAvailableFamilySymbolsByRoofBeamType(List<FamilySymbol> beamTypes,RoofBeamType beamRoofbeamType )
        {
            if (beamRoofbeamType == RoofBeamType.Hip)
            {
               return beamTypes.Where(x => x.GetParameterValueString("Usage") == "Hip Rafter").ToList();
            }
            else if (beamRoofbeamType == RoofBeamType.Valley)
            {
                return beamTypes.Where(x => x.GetParameterValueString("Usage") == "Valley Rafter").ToList();
            }
            else if (beamRoofbeamType == RoofBeamType.Ridge)
            {
                return beamTypes.Where(x => x.GetParameterValueString("Usage") == "Ridge Joist").ToList();
            }
            else if (beamRoofbeamType == RoofBeamType.Girder)
            {
                var availableTypes = beamTypes.Where(x => x.GetParameterValueString("Usage") == "Girder Joist" || x.GetParameterValueString("Usage") == "Girder").ToList();
                if (availableTypes.IsNullOrEmptyIList())
                {
                    var familyNames = GetFamilyNameFilter(beamRoofbeamType);
                    availableTypes = beamTypes.FilterOutFamilySymbols(familyNames);
                }
                return availableTypes;
            }
            else if (beamRoofbeamType == RoofBeamType.Sleeper)
            {
                var availableTypes = beamTypes.Where(x => x.GetParameterValueString("Usage") == "Board" || x.GetParameterValueString("Usage") == "Sleeper").ToList();
                if (availableTypes.IsNullOrEmptyIList())
                {
                    var familyNames = GetFamilyNameFilter(beamRoofbeamType);
                    availableTypes = beamTypes.FilterOutFamilySymbols(familyNames);
                }
                return availableTypes;
            }
            else
            {
                var familyNames = GetFamilyNameFilter(beamRoofbeamType);
                return beamTypes.FilterOutFamilySymbols(familyNames);
            }
        }

        /// <summary>
        /// Builds family names from the configured short prefix. Common gets two names, and any
        /// type not listed falls back to the common rafter name.
        /// </summary>
        private static List<string> GetFamilyNameFilter(RoofBeamType roofBeamType)
        {
            string prefix = GLOBAL_PARAMETERS.CONF_PREFIX_SHORT;
            string hipRafterName = prefix + "_Roof_Frame_Hip Rafter";
            string valleyRafterName = prefix + "_Roof_Frame Valley Rafter";
            string ridgeBeamRafterName = prefix + "_Rafter_Ridge Beam";
            string roofBeamRafterName = prefix + "_Rafter_Roof Beam";
            string commonRafterName = prefix + "_Rafter_Common Rafter";
            string trimmerRafterName = prefix + "_Rafter_Trimmer";
            string girderBeamRafterName = prefix + "_Rafter_Girder Beam";
            string sleeperRafterName = prefix + "_Rafter_Sleeper";
            var result = new List<string>();
            if (roofBeamType == RoofBeamType.Hip)
            {
                result.Add(hipRafterName);
            }
            else if (roofBeamType == RoofBeamType.Valley)
            {
                result.Add(valleyRafterName);
            }
            else if (roofBeamType == RoofBeamType.Ridge)
            {
                result.Add(ridgeBeamRafterName);
            }
            else if (roofBeamType == RoofBeamType.Trimmer)
            {
                result.Add(trimmerRafterName);
            }
            else if (roofBeamType == RoofBeamType.Common)
            {
                result.Add(roofBeamRafterName);
                result.Add(commonRafterName);
            }
            else if (roofBeamType == RoofBeamType.Girder)
            {
                result.Add(girderBeamRafterName);
            }
            else if (roofBeamType == RoofBeamType.Sleeper)
            {
                result.Add(sleeperRafterName);
            }
            else
            {
                result.Add(commonRafterName);
            }

            return result;
        }
    }
}
