using System.Linq;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations
{
    /// <summary>
    /// The opening configurations of a folder: those of one opening type (all for Undefined) and of
    /// the current material, brought up to date and with their types checked when read.
    /// </summary>
    public class FrameInfoOpeningConfigRepository<T> : XmlConfigurationRepositoryBase<T> where T : FrameInfoOpeningConfig
    {
        private readonly CustomConnectionBase _studBlock;
        private readonly BeamTypesCahce _beamCache;
        private readonly WallOpeningType _openingType;

        /// <summary>
        /// The base constructor reads the folder before the filters are set; that first read is
        /// not used.
        /// </summary>
        private readonly bool _ready;

        public StructuralMaterialType CurrentMaterialType { get; set; }

        public FrameInfoOpeningConfigRepository(string path, CustomConnectionBase studBlock, StructuralMaterialType materialType,
            BeamTypesCahce beamCache, WallOpeningType openingType, bool createDirectoryIfNotExists)
            : base(path, createDirectoryIfNotExists)
        {
            _studBlock = studBlock;
            _beamCache = beamCache;
            _openingType = openingType;
            CurrentMaterialType = materialType;
            _ready = true;
            ReLoad();
        }

        /// <summary>
        /// All the opening configurations of a folder, for the current tool's material.
        /// </summary>
        public static FrameInfoOpeningConfigRepository<T> GeRepository(string path, CustomConnectionBase studBlock)
        {
            return new FrameInfoOpeningConfigRepository<T>(path, studBlock, GLOBAL_STATE.GetCurrentStructuralMaterialType(),
                GLOBAL_SETTINGS.GlobalBeamsCache, WallOpeningType.Undefined, false);
        }

        public override void AfterReload()
        {
            if (!_ready || Configurations == null)
            {
                return;
            }

            Configurations = Configurations
                .Where(x => x.Item != null && x.Item.MeterialType == CurrentMaterialType &&
                            (_openingType == WallOpeningType.Undefined || x.Item.OpeningType == _openingType))
                .ToList();
            foreach (var config in Configurations)
            {
                config.Item.OnDeserialized(_studBlock);
                config.Item.IsValid = config.Item.IsAllOpeningTypesValid(CurrentMaterialType, _beamCache, out _);
            }
        }
    }
}
