/*
 * Holds one numbering setup: the ordered sort-and-numbering steps, four lists of sort-mark slots
 * (framings, connections, frame hosts, parts), and the link to the Sort Mark configuration folder.
 * Persist writes the whole object as XML into the repository's configuration folder and creates
 * that folder first if needed. ConstructDefault builds the predefined setup with every slot set to
 * a none entry and the link set to whatever folder the Sort Mark lookup resolves. That lookup
 * lives in one private method shared by two public entry points, which differ only in whether they
 * report success.
 */
using EltaTo.Repository.Configuration;
using EltaTo.Common.DTO;
using EltaTo.Common.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using System.IO;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    public class NumberingSetupConfiguration : IXmlConfigurationWithPersistance<NumberingSetupConfiguration>
    {
        /// <summary>
        /// Each section starts as an empty object, so a new instance has empty Items lists rather
        /// than null sections; ConfigurationName and GUID stay null until set.
        /// </summary>
        public SortAndNumberingConfiguration SortAndNumbering { get; set; } = new SortAndNumberingConfiguration();

        /// <summary>
        /// Sort-mark slots for structural framings; the default fills eight entries with the none
        /// id "-1".
        /// </summary>
        public SortElementsBySortMarkConfiguration SortStrFamings { get; set; } = new SortElementsBySortMarkConfiguration();

        /// <summary>
        /// Slots for structural connections; the default also has eight none entries.
        /// </summary>
        public SortElementsBySortMarkConfiguration SortStrConnections { get; set; } = new SortElementsBySortMarkConfiguration();

        /// <summary>
        /// Slots for frame hosts; the default has five none entries, as does SortParts below.
        /// </summary>
        public SortElementsBySortMarkConfiguration SortFrameHosts { get; set; } = new SortElementsBySortMarkConfiguration();

        public SortElementsBySortMarkConfiguration SortParts { get; set; } = new SortElementsBySortMarkConfiguration();

        /// <summary>
        /// The first item holds the Sort Mark configuration folder; ConstructDefault stores the
        /// detected path there, and SortMarkLinkVm reads and rewrites that item.
        /// </summary>
        public SortMarkLink LinkToSortMark { get; set; } = new SortMarkLink();

        public string ConfigurationName { get; set; }

        public string GUID { get; set; }

        /// <summary>
        /// In this code only ConstructDefault sets this to true, marking the built-in setup.
        /// </summary>
        public bool IsPedefinedConfig { get; set; }

        /// <summary>
        /// Returns true whenever it finishes; failures in directory creation or serialization
        /// surface as exceptions, not as false.
        /// </summary>
        public bool Persist(string name = "")
        {
            // The repository supplies the target folder, which is created on demand so the first
            // save does not fail on a missing directory.
            string path = NumberingSetupRepository.GetPathToConfigs(true);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // A blank or whitespace name falls back to ConfigurationName. For example, Persist()
            // on the default writes "Default Configuration.xml", while Persist("Shop") writes
            // "Shop.xml" and leaves ConfigurationName unchanged.
            if (string.IsNullOrWhiteSpace(name))
            {
                AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, $"{ConfigurationName}.xml"));
            }
            else
            {
                AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, $"{name}.xml"));
            }
            return true;
        }

        /// <summary>
        /// Builds a new object on each call, so callers can edit the result without affecting other
        /// copies.
        /// </summary>
        public static NumberingSetupConfiguration ConstructDefault()
        {
            // Resolved first so that the link item gets the detected path, or an empty string when
            // nothing is found.
            string defaultSortMarkPath = TryGetSortMarkConfigurationPath();
            // Every sort-mark slot starts with id "-1". SortElementsBySortMarkConfigurationVm
            // treats that id as none and keeps those rows read-only and unselected until a real id
            // is chosen.
            var defaultConfig = new NumberingSetupConfiguration()
            {
                ConfigurationName = "Default Configuration",
                GUID = "CD334AC6-6967-43B7-B28C-C316ED0851D4",
                IsPedefinedConfig = true,
                SortAndNumbering = new SortAndNumberingConfiguration()
                {
                    Items = new System.Collections.Generic.List<MultiSelectSortNumberItemModel>()
                    {
                        new MultiSelectSortNumberItemModel(SortAndNumberingType.WritePossitionForCncMark, false),
                        new MultiSelectSortNumberItemModel(SortAndNumberingType.SortStructuralFramingFromStartToEnd, false),
                    }
                },
                SortStrFamings = new SortElementsBySortMarkConfiguration()
                {
                    Items = new System.Collections.Generic.List<PersistableConfigurationSelectItemModel>()
                    {
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                    }
                },
                SortStrConnections = new SortElementsBySortMarkConfiguration()
                {
                    Items = new System.Collections.Generic.List<PersistableConfigurationSelectItemModel>()
                    {
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                    }
                },
                SortFrameHosts = new SortElementsBySortMarkConfiguration()
                {
                    Items = new System.Collections.Generic.List<PersistableConfigurationSelectItemModel>()
                    {
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                    }
                },
                SortParts = new SortElementsBySortMarkConfiguration()
                {
                    Items = new System.Collections.Generic.List<PersistableConfigurationSelectItemModel>()
                    {
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                        new PersistableConfigurationSelectItemModel(new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")), false),
                    }
                },
                LinkToSortMark = new SortMarkLink()
                {
                    Items = new System.Collections.Generic.List<Library.MultiSelectItemWithBrowseCommandModel>()
                    {
                        new Library.MultiSelectItemWithBrowseCommandModel()
                        {
                            // Only the path is set here; an empty string means no Sort Mark folder
                            // was located.
                            Item = defaultSortMarkPath,
                            DisplayName = string.Empty,
                        },
                    }
                },
            };

            return defaultConfig;
        }

        /// <summary>
        /// For callers that need only the path and accept an empty string.
        /// </summary>
        public static string TryGetSortMarkConfigurationPath()
        {
            bool foundSortMark;
            return TryGetSortMarkConfigurationPath(out foundSortMark);
        }

        /// <summary>
        /// Returns true only when the Sort Mark settings are read. If only the fallback Common
        /// folder is found, path is filled but the result is false.
        /// </summary>
        public static bool AutoDetectSortMarkPath(out string path)
        {
            bool foundSortMark;
            path = TryGetSortMarkConfigurationPath(out foundSortMark);
            return foundSortMark;
        }

        /// <summary>
        /// Tries three sources in order: the path from the Sort Mark settings, then a
        /// Configurations\Common folder under the tool's application data folder if it exists, then
        /// an empty string.
        /// </summary>
        private static string TryGetSortMarkConfigurationPath(out bool foundSortMark)
        {
            foundSortMark = false;

            string path = string.Empty;

            // Both the settings lookup and the fallback folder are rooted at this folder.
            string pathToSortMark = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder("Tools 4 Revit", "SortMark1701");

            // A null result sends control to the fallback folder check.
            var ini = ConfigurationPathConfigSmartAssembliesFr4d.GetSettings(false, string.Empty, pathToSortMark, false);
            if (ini != null)
            {
                path = ini.GetPath();
                foundSortMark = true;
                return path;
            }
            else
            {
                // Example: with the tool folder at X, the candidate is X\Configurations\Common,
                // and it is returned only if that folder exists.
                var computedPath = Path.Combine(pathToSortMark, "Configurations", "Common");
                if (Directory.Exists(computedPath))
                {
                    return computedPath;
                }
                else
                {
                    // Still an empty string here, and foundSortMark stays false.
                    return path;
                }
            }
        }
    }
}
