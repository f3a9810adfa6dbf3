/*
 * Keeps the hip/valley roof configurations stored as XML files in a per-tool folder and prepares
 * them for one Revit document. The GetRepository factory builds the repository, calls Init, then
 * seeds a default configuration when none is present. Every set of configurations passed to the
 * read hook gets the document's usable beam types for the hip, valley, ridge, girder and sleeper
 * roles. Its saved type slots are matched against those types, and the set is narrowed to the
 * repository's frame layer. GetPath and HipValleyConfigVm.Persist both resolve the folder through
 * GetPathToConfigs, so seeded defaults are written into the same folder GetPath reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Repository.Common;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Repository.Repositories.Interfaces;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    using System.IO;
    using Autodesk.Revit.DB;
    using EltaTo.ElementUtils;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
    using EltaTo.CollectionExtensions;
    using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
    using EltaTo.Revit.FramingExtensions4D.Frame.Layers;

    public class HipValleyConfigRepository : GenericRepository<HipValleyConfigVm>
    {
        private readonly Document _doc;
        /// <summary>
        /// Layer that filters the loaded configurations and is stamped on the seeded default;
        /// FrameLayerType.INVALID turns the filter off.
        /// </summary>
        public FrameLayerType FrameLayerFilter;
        /// <summary>
        /// Private, so instances come only from GetRepository, which runs Init and the default
        /// seeding in the needed order.
        /// </summary>
        private HipValleyConfigRepository(Document doc, FrameLayerType frameLayerFilter) : base(false)
        {
            FrameLayerFilter = frameLayerFilter;
            _doc = doc;
        }

        /// <summary>
        /// Returns true only when the list was empty and a default was built, persisted and
        /// reloaded. The default has no Doc, so its Persist skips the type refresh and writes only
        /// the names, GUID and layer. The Persist result is not checked, so true is returned even
        /// if writing failed.
        /// </summary>
        public bool CheckIfAnyAvailable()
        {
            if (!this.Configurations.Any())
            {
                var def = GetDefaultConfigThenEmpty(FrameLayerFilter);
                def.Persist();
                // Reloads after writing so the new default can appear in Configurations.
                ReLoad();
                return true;
            }

            return false;
        }


        public static HipValleyConfigRepository GetRepository(Document doc, FrameLayerType frameLayerFilter)
        {
            var r = new HipValleyConfigRepository(doc, frameLayerFilter);
            // Init has to run before CheckIfAnyAvailable, which reads Configurations.
            r.Init();
            r.CheckIfAnyAvailable();
            return r;
        }

        /// <summary>
        /// Receives the deserialized configurations, fills each one with the current document's
        /// candidate beam types, resolves its saved types, and then returns only those matching
        /// FrameLayerFilter.
        /// </summary>
        protected override IEnumerable<DeserializedObjectFromFile<HipValleyConfigVm>> OnAllConfigurationsWasReadFromRepository(
            IEnumerable<DeserializedObjectFromFile<HipValleyConfigVm>> configs)
        {
            try
            {
                // One beam type list feeds both the per-role candidate lists and the type matching
                // below, so every configuration is checked against the same set.
                var lst = BeamUtils.GetValidBeamTypes(_doc, false, true, true);
                var hipTypes = HipValleyInserter.GetAvailableFamilySymbolsByRoofBeamType(lst, RoofBeamType.Hip);
                var valleyTypes = HipValleyInserter.GetAvailableFamilySymbolsByRoofBeamType(lst, RoofBeamType.Valley);
                var ridgeTypes = HipValleyInserter.GetAvailableFamilySymbolsByRoofBeamType(lst, RoofBeamType.Ridge);
                var girderType = HipValleyInserter.GetAvailableFamilySymbolsByRoofBeamType(lst, RoofBeamType.Girder);
                var sleeperType = HipValleyInserter.GetAvailableFamilySymbolsByRoofBeamType(lst, RoofBeamType.Sleeper);
                // Each role's candidates are converted once, and the same list instance is
                // assigned to every configuration.
                var hipTypesSerialized = hipTypes.Select(x => { return new SerializedType(x); }).ToList();

                var valleyTypesSerialized = valleyTypes.Select(x => { return new SerializedType(x); }).ToList();
                var ridgeTypesSerialized = ridgeTypes.Select(x => { return new SerializedType(x); }).ToList();
                var girderTypesSerialized = girderType.Select(x => { return new SerializedType(x); }).ToList();
                var sleeperTypesSerialized = sleeperType.Select(x => { return new SerializedType(x); }).ToList();

                foreach (var c in configs)
                {
                    c.Item.AvailableHipTypes = hipTypesSerialized;
                    c.Item.AvailableValleyTypes = valleyTypesSerialized;
                    c.Item.AvailableRidgeTypes = ridgeTypesSerialized;
                    c.Item.AvailableGirderTypes = girderTypesSerialized;
                    c.Item.AvailableSleeperTypes = sleeperTypesSerialized;
                    c.Item.Doc = this._doc;
                    // Re-points each saved slot at a family symbol in this document: an exact
                    // family and type name match first, otherwise the first type of the same
                    // family. Slots with no match keep their stored values.
                    HipValleyTypeValidation.FindAndSetType(c.Item.HipType, lst);
                    HipValleyTypeValidation.FindAndSetType(c.Item.ValleyType, lst);
                    HipValleyTypeValidation.FindAndSetType(c.Item.RidgeType, lst);
                    HipValleyTypeValidation.FindAndSetType(c.Item.GirderType, lst);
                    HipValleyTypeValidation.FindAndSetType(c.Item.SleeperType, lst);

                }
                configs.ForEachExt(x =>
                {
                    x.Item.UpdateTypeInfo(_doc);
                });
            }
            catch
            {
            }
            // Any failure above is swallowed, so configurations still pass this layer filter with
            // whatever type data they had. With filter Siding, only items whose FrameLayerType is
            // Siding are returned; with INVALID, all of them are returned.
            if (this.FrameLayerFilter !=  FrameLayerType.INVALID)
            {
                return configs.Where(x=>x.Item.FrameLayerType == this.FrameLayerFilter);
            }
            
            return configs;
        }

        /// <summary>
        /// Builds an unsaved default for the given layer. Non-Siding layers share one fixed GUID
        /// and the name Default Configuration. Siding gets a fresh GUID on every call and its own
        /// name, which also gives it a separate file name when persisted.
        /// </summary>
        public static HipValleyConfigVm GetDefaultConfigThenEmpty(FrameLayerType ct)
        {
            var def = new HipValleyConfigVm()
            {
                ConfigurationName = "Default Configuration",
                GUID = "CD334AC6-6967-43B7-B28C-C316ED0851D4",
                IsPedefinedConfig = true,
                FrameLayerType = ct
            };
            if (ct == FrameLayerType.Siding)
            {
                def.GUID = System.Guid.NewGuid().ToString();
                def.ConfigurationName = "Roofing Default Configuration";
            }

            return def;
        }

        public override string GetPath()
        {
            return GetPathToConfigs();
        }



        public static string GetPathToConfigs()
        {
            // The path is the main tool folder, then HipValley Configurations, then CONF_PREFIX.
            // Creation failures are swallowed and the path is returned anyway, so callers may get
            // a folder that does not exist.
            var repPath = ConfigurationRepositoryPathUtils.GetFramingToolsMainToolFolder();
            string VALUE_PROVIDER_BASIC_PATH = Path.Combine(repPath, "HipValley Configurations");
            VALUE_PROVIDER_BASIC_PATH = Path.Combine(VALUE_PROVIDER_BASIC_PATH, GLOBAL_PARAMETERS.CONF_PREFIX);
            try
            {
                if (!Directory.Exists(VALUE_PROVIDER_BASIC_PATH))
                {
                    Directory.CreateDirectory(VALUE_PROVIDER_BASIC_PATH);
                }
            }
            catch 
            {
            }
            return VALUE_PROVIDER_BASIC_PATH;
        }
    }
}
