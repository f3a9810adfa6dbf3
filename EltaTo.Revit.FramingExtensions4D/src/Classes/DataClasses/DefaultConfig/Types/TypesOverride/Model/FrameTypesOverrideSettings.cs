/*
 * Defines a saved set of framing type overrides, split into a horizontal and a vertical group,
 * plus static helpers that check and refresh the set against a Revit document. The settings are
 * written as XML to the folder from FrameOverrideSettingsRepository.GetPathToConfigs, under the
 * configuration name or a given name. GetAllOverrides flattens both groups, horizontal first.
 * GetAllTypes and GetAllLevels are lazy projections of it, and the check and refresh helpers use
 * them. IsAllTypesValid looks up every type and both range levels, logs each miss and returns
 * false if anything failed. RefreshTypesBeforeSave updates stored type info and level names from
 * the document.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;

    using EltaTo.Common.Persistance;
    using EltaTo.Repository.Configuration;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel;
    using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
    using EltaTo.Utilities.AppDomainUtils;

    using Autodesk.Revit.DB.Structure;

    using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

    using EltaTo.CommonControls.Filtering.Implementations.Persistance;

    using EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes;


    using EltaTo.CollectionExtensions;

    using Ac.Mui;

    /// <summary>
    /// Pairs the linked framing configuration's name-and-GUID reference with its configuration
    /// type. FrameConfigurationType is also used to name the stud type in missing-type log entries.
    /// </summary>
    public class FinkedFramingConfiguration
    {
        public EltaTo.Repository.Configuration.ConfigurationNameAndGuid Configuration;
        #region Properties
        public ConfigurationType FrameConfigurationType
        {
            get; set;
        }
        #endregion
    }

    public class FrameTypesOverrideSettings : IXmlConfigurationBase, IXmlConfigurationWithPersistance<FrameTypesOverrideSettings>
    {
        #region Fields

        public FinkedFramingConfiguration LinkedConfiguration = new FinkedFramingConfiguration();

        /// <summary>
        /// New instances default to Global. A value read from XML replaces it.
        /// </summary>
        public OverrideType OverrideType = OverrideType.Global;

        /// <summary>
        /// Vertical and Horizontal have no initializer and start null. They must be set, by
        /// deserialization or by CreateDefaultConfiguration, before any GetAll method is
        /// enumerated, or enumeration throws.
        /// </summary>
        public FrameElementTypeOverridesGroup<PersistableElement> Vertical;


        public FrameElementTypeOverridesGroup<PersistableElement> Horizontal;

        #endregion
        #region Properties

        public string ConfigurationName
        {
            get; set;
        }


        public bool IsPedefinedConfig
        {
            get; set;
        }

        public bool Active { get; set; }

        public string Description { get; set; }

        [XmlIgnore]
        public bool IsValid { get; set; }


        /// <summary>
        /// Each instance gets a new GUID. IsAllTypesValid passes it with each log entry it writes.
        /// </summary>
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        #endregion

        #region Public Methods and Operators

        public IEnumerable<SerializedTypeByDepth> GetAllTypes()
        {
            return GetAllOverrides().Select(o => o.Type);
        }

        /// <summary>
        /// Yields two entries per override, From and then To, and passes null levels through
        /// unchanged. Every override must have Preconditions set. Example: one horizontal and one
        /// vertical override give four levels.
        /// </summary>
        public IEnumerable<PersistableElement> GetAllLevels()
        {
            foreach (var o in GetAllOverrides())
            {
                yield return o.Preconditions.From;
                yield return o.Preconditions.To;
            }
        }

            /// <summary>
            /// Lazy. Horizontal overrides are yielded before vertical ones, and within each group
            /// they come in stud-type order, then list order. A stud-type entry whose Overrides
            /// list is null throws when it is reached.
            /// </summary>
            public IEnumerable<TypeAndPrecondition<PersistableElement>> GetAllOverrides()
        {
            foreach (var v in Horizontal.Overrides)
            {
                foreach (var o in v.Overrides)
                {
                    yield return o;
                }
            }
            foreach (var v in Vertical.Overrides)
            {
                foreach (var o in v.Overrides)
                {
                    yield return o;
                }
            }

        }

        /// <summary>
        /// Uses the same order as GetAllOverrides but one level up, yielding the stud-type entries
        /// themselves.
        /// </summary>
        public IEnumerable<FrameElementTypeOverrides<PersistableElement>> GetAllOverridesByStudType()
        {
            foreach (var v in Horizontal.Overrides)
            {
                yield return v;
            }
            foreach (var v in Vertical.Overrides)
            {
                yield return v;
            }

        }


        /// <summary>
        /// Creates the folder when it is missing. A blank or whitespace name falls back to
        /// ConfigurationName, so the default settings are written as "Default Override
        /// Configuration.xml". Write errors are not caught, so true is returned only once
        /// serialization has returned.
        /// </summary>
        public bool Persist(string name = "")
        {
            var folderPath =
                  FrameOverrideSettingsRepository.GetPathToConfigs(true);

            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            if (string.IsNullOrWhiteSpace(name))
            {
                ApplicationData.SerializeXmlWithPath(
                    this,
                    Path.Combine(folderPath, ConfigurationName + ".xml"));
            }
            else
            {
                ApplicationData.SerializeXmlWithPath(this, Path.Combine(folderPath, name + ".xml"));
            }

            return true;
        }

        /// <summary>
        /// Builds a predefined configuration with one TopStud entry and one VerticalStud entry.
        /// Each entry is active and holds one override spanning the MostLowest to the MostTop
        /// level. Each override gets its own SerializedTypeByDepth built from fs, so the two types
        /// are separate objects. The Active flags of the groups and of the settings stay false.
        /// </summary>
        public static FrameTypesOverrideSettings CreateDefaultConfiguration(SerializedTypeByDepth fs)
        {
            FrameTypesOverrideSettings config = new FrameTypesOverrideSettings()
            {
                ConfigurationName = "Default Override Configuration",
                IsPedefinedConfig = true,
                Horizontal = new FrameElementTypeOverridesGroup<PersistableElement>()
                {
                    Overrides = new ObservableCollection<FrameElementTypeOverrides<PersistableElement>>()
                {
                    new(){ FrameElementType = StudType.TopStud, Active=true,  Overrides= new() 
                    {
                        new ()
                {
                    Preconditions = new ()
                    {
                        From = LevelTypeUtils.GetPersistableElementRepresentation(LevelType.MostLowest),
                        To = LevelTypeUtils.GetPersistableElementRepresentation(LevelType.MostTop)
                    },
                    Type =new SerializedTypeByDepth(fs)
                }
                    }
                }
                }
                },
                Vertical = new FrameElementTypeOverridesGroup<PersistableElement>()
                {
                    Overrides = new ObservableCollection<FrameElementTypeOverrides<PersistableElement>>()
                    {
                        new()
                        {
                            FrameElementType = StudType.VerticalStud,
                            Active=true,
                            Overrides = new()   {
                                new() {
                                    Preconditions = new ()
                                    {
                                        From = LevelTypeUtils.GetPersistableElementRepresentation(LevelType.MostLowest),
                                        To = LevelTypeUtils.GetPersistableElementRepresentation(LevelType.MostTop)
                                    },
                            Type = new SerializedTypeByDepth(fs)
                        }
                    }
                }
                }
                }

            };

            return config;
        }

       
        #endregion
    }

    public static class FrameTypesOverrideSettingsExtensions
    {
        /// <summary>
        /// Checks every override instead of stopping at the first miss, so each missing type or
        /// level gets its own log entry. Any exception makes the result false.
        /// </summary>
        public static bool IsAllTypesValid(this FrameTypesOverrideSettings configuration, Autodesk.Revit.DB.Document doc)
        {
            bool result = true;
            try
            {
                

                TypesChecker tch = new TypesChecker(new TypesFilter());

                StructuralMaterialType t = GLOBAL_STATE.GetCurrentStructuralMaterialType();

                foreach (var fTyp in configuration.GetAllOverridesByStudType())
                {
                    foreach (var to in fTyp.Overrides)
                    {
                        // The type is looked up in the global beams cache for the current
                        // structural material type. The logged stud-type name depends on the
                        // linked configuration's FrameConfigurationType.
                        if (!tch.FindAndUpdateType(to.Type, GLOBAL_SETTINGS.GlobalBeamsCache, t))
                        {
                            result = false;
                            Log(to.Type, configuration.GUID, StudTypeUtilities.GetEnumName(fTyp.FrameElementType, configuration.LinkedConfiguration.FrameConfigurationType));
                        }

                        // A null range end or null Preconditions is skipped rather than counted as
                        // missing.
                        if (to.Preconditions?.From != null)
                        {
                            if (!to.Preconditions.From.FindAndUpdateType(doc))
                            {
                                result = false;
                                LogLevel(to.Preconditions.From, configuration.GUID, StudTypeUtilities.GetEnumName(fTyp.FrameElementType, configuration.LinkedConfiguration.FrameConfigurationType));
                            }
                        }

                        if (to.Preconditions?.To != null)
                        {
                            if (!to.Preconditions.To.FindAndUpdateType(doc))
                            {
                                result = false;
                                LogLevel(to.Preconditions.To, configuration.GUID, StudTypeUtilities.GetEnumName(fTyp.FrameElementType, configuration.LinkedConfiguration.FrameConfigurationType));
                            }
                        }
                    }
                }

            }

            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Logs nothing when the type info is null. The message is the quoted 'Family: Type'
        /// followed by the localized not-found text. Errors while logging are swallowed, so the
        /// check goes on.
        /// </summary>
        private static void Log(SerializedTypeByDepth commonTypeInfo, string configurationGuid, string locationOnForm)
        {
            try
            {

                if (commonTypeInfo != null)
                {
                    string msg = "'" + commonTypeInfo.TypeFamilyName + ": " + commonTypeInfo.TypeName + "' " + Localization.GetString("warningNotFoundInCurrentProject", "not found in current project.");
                    FramingMissingTypesErrorLoger.Log(commonTypeInfo, configurationGuid, msg, "", locationOnForm);
                }

            }
            catch
            {

            }
        }

        private static void LogLevel(PersistableElement level, string configurationGuid, string locationOnForm)
        {
            try
            {
                // Levels that LevelTypeUtils reports as special are not logged.
                if (!LevelTypeUtils.IsSpecialLevelType(level))
                {
                    string msg = Localization.GetString("globalCaptionLevel") + " '" + level.Name + "' " + Localization.GetString("warningNotFoundInCurrentProject", "not found in current project.");
                    // The cast selects the logger overload that takes a SerializedType, because a
                    // level entry has no type to pass.
                    FramingMissingTypesErrorLoger.Log((SerializedType)null, configurationGuid, msg, "", locationOnForm);
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Refreshes all stored types first, then the name of every range level. Any exception is
        /// swallowed, and the refreshes not yet made are skipped.
        /// </summary>
        public static void RefreshTypesBeforeSave(this FrameTypesOverrideSettings configuration, Autodesk.Revit.DB.Document doc)
        {
            try
            {
                configuration.GetAllTypes().ForEachExt(t =>
                {
                    t.UpdateTypeInfo(doc, false, true);
                });

                configuration.GetAllLevels().ForEachExt(l =>
                {
                    l.RefreshName(doc);
                });

            }
            catch
            {

            }
        }
    }
}
