using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel
{
    /// <summary>
    /// The joined opening configurations of a framing configuration for one bearing type and join
    /// type, of the current material, brought up to date and with their types checked when read.
    /// </summary>
    public class JoinedOpeningConfigRepository<T> : XmlConfigurationRepositoryBase<T> where T : JoinedOpeningConfig
    {
        /// <summary>
        /// The base constructor reads the folder before the material is set; that first read is
        /// not used.
        /// </summary>
        private readonly bool _ready;

        private readonly BeamTypesCahce _beamCache;

        public StructuralMaterialType CurrentMaterialType { get; set; }

        public JoinedOpeningConfigRepository(string path, StructuralMaterialType materialType, BeamTypesCahce beamCache)
            : base(path)
        {
            CurrentMaterialType = materialType;
            _beamCache = beamCache;
            _ready = true;
            ReLoad();
        }

        public static JoinedOpeningConfigRepository<T> GetRepository(FrameConfigurationData confData, StructuralMaterialType mt,
            BeamTypesCahce beamCache)
        {
            return new JoinedOpeningConfigRepository<T>(JoinedOpeningConfig.GetPath(confData), mt, beamCache);
        }

        public static List<T> GetAllJoinConfigsFull(FrameConfigurationData confData, StructuralMaterialType mt, BeamTypesCahce beamCache)
        {
            return GetRepository(confData, mt, beamCache).GetConfigBaseInfo();
        }

        public override void AfterReload()
        {
            if (!_ready || Configurations == null)
            {
                return;
            }

            Configurations = Configurations.Where(x => x.Item != null && x.Item.MeterialType == CurrentMaterialType).ToList();
            foreach (var config in Configurations)
            {
                config.Item.OnDeserialized();
                config.Item.IsValid = config.Item.IsAllOpeningTypesValid(CurrentMaterialType, _beamCache, out _);
            }
        }
    }
}
