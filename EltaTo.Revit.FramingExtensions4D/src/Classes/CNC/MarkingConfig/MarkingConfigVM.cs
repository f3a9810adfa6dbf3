/*
 * Holds one CNC marking configuration: a CNCMarkingRule set for each element group (plates, studs,
 * CLT panels, wooden details, siding and sheathing), frame rules by parameter, and four filters
 * that each pair a filtering view model with a FilteringRules object. Persist writes the object as
 * XML to a named file. The internal Get reads such a file back and then calls
 * AddMissingConfigItems, which fills in sub-rules the file lacks and moves a leading part name
 * item to second place. Both fall back to GetPath when no folder is given, and each call to
 * GetPath also deletes the older configuration folder. Callers query the rules by element type
 * through GetMarkingConfigForElementType and the two Mark helpers, which return false instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using EltaTo.Common.Filtering.Model;
using EltaTo.ElementUtils.StorageClasses;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Revit.FramingDimensioning;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Extensions.ObservableCollections;
using System.Xml.Serialization;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using IConfiguration = EltaTo.Repository.Configuration.Interfaces.IConfiguration;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// Implements the XML configuration interfaces that Persist and Get rely on. Its public
    /// settable properties form the saved state.
    /// </summary>
    public class MarkingConfigVM: BindableBase, IXmlConfiguration, IConfiguration
    {
        /// <summary>
        /// Each new instance starts from the factory default rules. The setters on these rule
        /// properties raise no change notification, unlike the filtering view model properties
        /// below.
        /// </summary>
        CNCMarkingRule _platesMarkingRules = CNCMarkingRule.CreateDefaultPlatesNamigConfiguration();
        public CNCMarkingRule PlatesMarkingRules { get { return _platesMarkingRules; } set { _platesMarkingRules = value; } }

        CNCMarkingRule _studsMarkingRules = CNCMarkingRule.CreateDefaultStudsNamigConfiguration();
        public CNCMarkingRule StudsMarkingRules { get { return _studsMarkingRules; } set { _studsMarkingRules = value; } }

        CNCMarkingRule _cltPanelsMarkingRules = CNCMarkingRule.CreateDefaultCltPanelsNamigConfiguration();
        public CNCMarkingRule CltPanelsMarkingRules { get { return _cltPanelsMarkingRules; } set { _cltPanelsMarkingRules = value; } }

        CNCMarkingRule _woodendetailsMarkingRules = CNCMarkingRule.CreateDefaultWoodenDetailsNamigConfiguration();
        public CNCMarkingRule WoodenDetailsMarkingRules { get { return _woodendetailsMarkingRules; } set { _woodendetailsMarkingRules = value; } }

        CNCMarkingRule _sidingMarkingRules = CNCMarkingRule.CreateDefaultSidingsNamingConfiguration();
        public CNCMarkingRule SidingMarkingRules { get { return _sidingMarkingRules; } set { _sidingMarkingRules = value; } }

        CNCMarkingRule _sheathingMarkingRules = CNCMarkingRule.CreateDefaultSheathingNamigConfiguration();
        public CNCMarkingRule SheathingMarkingRules { get { return _sheathingMarkingRules; } set { _sheathingMarkingRules = value; } }

        /// <summary>
        /// Frame rules use the by-parameter rule type and are not among the groups handled by
        /// GetMarkingConfigForElementType or AddMissingConfigItems.
        /// </summary>
        CNCMarkingRuleByParameters _frameMarkingRules = CNCMarkingRuleByParameters.CreateDefaultFrameNamigConfiguration();
        public CNCMarkingRuleByParameters FrameMarkingRules { get { return _frameMarkingRules; } set { _frameMarkingRules = value; } }


        private FilteringBy3ViewModel<Element, Parameter, object> _filteringVm;

        /// <summary>
        /// XmlIgnore tells XmlSerializer to skip this view model. FilterRules below has no such
        /// attribute and is kept as a plain property.
        /// </summary>
        [XmlIgnore]
        public FilteringBy3ViewModel<Element, Parameter, object> FilteringVM
        {
            get { return _filteringVm; }
            set { SetProperty(ref _filteringVm, value); }
        }
        public FilteringRules FilterRules { get; set; } = new FilteringRules();

        private FilteringBy3ViewModel<Element, Parameter, object> _filteringCltPanelsVm;

        [XmlIgnore]
        public FilteringBy3ViewModel<Element, Parameter, object> FilteringCltPanelsVm
        {
            get { return _filteringCltPanelsVm; }
            set { SetProperty(ref _filteringCltPanelsVm, value); }
        }
        public FilteringRules FilterCltPanelsRules { get; set; } = new FilteringRules();

        private FilteringBy3ViewModel<Element, Parameter, object> _filteringDetailsVm;

        [XmlIgnore]
        public FilteringBy3ViewModel<Element, Parameter, object> FilteringDetailsVM
        {
            get { return _filteringDetailsVm; }
            set { SetProperty(ref _filteringDetailsVm, value); }
        }
        public FilteringRules FilterDetailsRules { get; set; } = new FilteringRules();

        private FilteringBy3ViewModel<Element, Parameter, object> _filteringPartsVm;

        [XmlIgnore]
        public FilteringBy3ViewModel<Element, Parameter, object> FilteringPartsVM
        {
            get { return _filteringPartsVm; }
            set { SetProperty(ref _filteringPartsVm, value); }
        }
        public FilteringRules FilterPartsRules { get; set; } = new FilteringRules();

        /// <summary>
        /// Each construction draws a new GUID string, and the public GUID setter lets a stored
        /// value replace it.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        /// <summary>
        /// ConfigurationName starts empty, so Persist with a blank name and no name set writes a
        /// file called ".xml".
        /// </summary>
        private string _configurationName = "";
        private bool _IsPedefinedConfig = false;

        public MarkingConfigVM()
        {

        }

        /// <summary>
        /// Maps five element types to their rule sets. Any other value goes to default and returns
        /// null, so callers must handle null; the siding and frame rules are never returned here.
        /// </summary>
        public CNCMarkingRule GetMarkingConfigForElementType(CNCElementType type)
        {
            switch (type)
            {
                case CNCElementType.Wall:
                    return PlatesMarkingRules;
                case CNCElementType.Stud:
                    return StudsMarkingRules;
                case CNCElementType.WoodenDetail:
                    return WoodenDetailsMarkingRules;
                case CNCElementType.CltPanel:
                    return CltPanelsMarkingRules;
                case CNCElementType.Sheathing:
                    return SheathingMarkingRules;
                default:
                    return null;
            }
        }

        public bool MarkFramingMember(CNCElementType type)
        {
            try
            {
                // If no rule set matches, the ?. short-circuits the whole chain to null and ??
                // turns it into false. A null CommonNamingRule instead throws, which the catch
                // turns into false as well.
                return GetMarkingConfigForElementType(type)?.CommonNamingRule.MarkMembers ?? false;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Returns true when either MarkPositionMembers or PrintMembersPositions is set on the
        /// common rule. For example, false and true gives true, and an unmapped type or any
        /// exception gives false.
        /// </summary>
        public bool MarkPositionMembers(CNCElementType type)
        {
            try
            {
                var printconfig = GetMarkingConfigForElementType(type);
                if (printconfig != null)
                {
                    var markPosiotionMembers = printconfig.CommonNamingRule.MarkPositionMembers;
                    var printMemberPositions = printconfig.CommonNamingRule.PrintMembersPositions;
                    return (markPosiotionMembers || printMemberPositions);
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string GUID { get => _GUID; set => _GUID = value; }
        public string ConfigurationName { get => _configurationName; set => _configurationName = value; }
        public bool IsPedefinedConfig { get => _IsPedefinedConfig; set => _IsPedefinedConfig = value; }

        /// <summary>
        /// All errors are swallowed, so a failed write leaves no trace and the caller cannot tell
        /// it from success.
        /// </summary>
        public void Persist(string name, string parentDirectory)
        {
            try
            {
                var dir = parentDirectory;
                // A blank folder falls back to GetPath(""), which also runs its folder cleanup.
                if (string.IsNullOrWhiteSpace(parentDirectory))
                {
                    dir = GetPath("");
                }

                // CreateDirectory also creates any missing parent folders.
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                // A blank name falls back to ConfigurationName, so the same object can be saved
                // under its own name or under a name the caller gives.
                if (string.IsNullOrWhiteSpace(name))
                {
                    ApplicationData.SerializeXmlWithPath(this,Path.Combine(dir,  ConfigurationName +".xml"));
                }
                else
                {
                    ApplicationData.SerializeXmlWithPath(this,Path.Combine(dir, name + ".xml"));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds a fresh configuration with all factory default rules, named "Test" and flagged as
        /// predefined; nothing is read from disk.
        /// </summary>
        public static MarkingConfigVM GetConfig()
        {
            var config = new MarkingConfigVM();
            config.ConfigurationName = "Test";
            config.IsPedefinedConfig = true;
            return config;
        }
        #region Internals
        /// <summary>
        /// Mirrors Persist, reading name + ".xml" from the given folder or from GetPath when the
        /// folder is blank. It returns null if the file cannot be read, does not hold a
        /// MarkingConfigVM, or any step throws.
        /// </summary>
        internal static MarkingConfigVM Get(string name, string parentDirectory)
        {
            try
            {
                // The ?? "" keeps Path.Combine from getting null; the next check then replaces the
                // path for blank folders.
                var path = Path.Combine(parentDirectory ?? "", name + ".xml");
                if (string.IsNullOrWhiteSpace(parentDirectory))
                {
                    path = Path.Combine(GetPath(""), name + ".xml");
                }
                
                // The as cast yields null for any other deserialized type, which the check below
                // guards against.
                var config = ApplicationData.DeserializeXmlFromPath(typeof(MarkingConfigVM), path, false) as MarkingConfigVM;
                if (config is not null)
                {
                    // Runs only on loaded files, so defaults are filled in and items reordered
                    // before the caller sees the object.
                    config.AddMissingConfigItems();
                }
                return config;
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Fills gaps in each rule group by group: plates and studs get all five sub-rules (module
        /// mark, annotation, element number, group, assembly number), wooden details only module
        /// mark, and siding module mark and annotation; CLT panels and sheathing are left as they
        /// are. Existing sub-rules are never replaced. One catch covers the whole method, so an
        /// exception in one group leaves the groups after it unchanged.
        /// </summary>
        public void AddMissingConfigItems()
        {
            try
            {
                if (PlatesMarkingRules != null)
                {
                    // The null-or-empty check comes before indexing RuleItems[0], so an empty list
                    // is skipped instead of throwing.
                    if (PlatesMarkingRules.CommonNamingRule != null && !PlatesMarkingRules.CommonNamingRule.RuleItems.IsNullOrEmptyIList())
                    {
                        // If the part name item comes first, the first two items are swapped, so
                        // [PartName, X] becomes [X, PartName]. Any item after index 1 is kept,
                        // and a list with one item is left as it is.
                        if (PlatesMarkingRules.CommonNamingRule.RuleItems[0] is CNCPartNameNI && PlatesMarkingRules.CommonNamingRule.RuleItems.Count > 1)
                        {
                            // The reordered items go into a new collection that replaces the old
                            // one, so anything still holding the old RuleItems instance does not
                            // see the new order. Calling the method again leaves the list as it is
                            // unless the new first item is also a part name item.
                            PlatesMarkingRules.CommonNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>()
                        {
                            PlatesMarkingRules.CommonNamingRule.RuleItems[1],PlatesMarkingRules.CommonNamingRule.RuleItems[0],
                        }.Concat(PlatesMarkingRules.CommonNamingRule.RuleItems.Skip(2)).ToList());
                        }
                    }

                    // Each missing sub-rule gets its factory default, so rule sets that lack it
                    // afterwards have a non-null value.
                    if (PlatesMarkingRules.ModuleMarkNamingRule == null)
                    {
                        PlatesMarkingRules.ModuleMarkNamingRule = CNCMarkingRule.CreateDefaultModuleMarkingRules();
                    }
					if (PlatesMarkingRules.AnnotationNamingRule == null)
                    {
                        PlatesMarkingRules.AnnotationNamingRule = CNCMarkingRule.CreateDefaultAnnotationRules();
                    }
					if (PlatesMarkingRules.ElementNumberNamingRule == null)
                    {
                        PlatesMarkingRules.ElementNumberNamingRule = CNCMarkingRule.CreateDefaultElementNumberRules();
                    }
					if (PlatesMarkingRules.GroupNamingRule == null)
                    {
                        PlatesMarkingRules.GroupNamingRule = CNCMarkingRule.CreateDefaultGroupRules();
                    }
					if (PlatesMarkingRules.AssemblyNumberNamingRule == null)
                    {
                        PlatesMarkingRules.AssemblyNumberNamingRule = CNCMarkingRule.CreateDefaultAssemblyNumberNumberRules();
                    }
                }
                // Same reorder and the same five defaults as for plates.
                if (StudsMarkingRules != null)
                {
                    if (StudsMarkingRules.CommonNamingRule != null && !StudsMarkingRules.CommonNamingRule.RuleItems.IsNullOrEmptyIList())
                    {
                        if (StudsMarkingRules.CommonNamingRule.RuleItems[0] is CNCPartNameNI && StudsMarkingRules.CommonNamingRule.RuleItems.Count > 1)
                        {
                            StudsMarkingRules.CommonNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>()
                        {
                            StudsMarkingRules.CommonNamingRule.RuleItems[1],StudsMarkingRules.CommonNamingRule.RuleItems[0],
                        }.Concat(StudsMarkingRules.CommonNamingRule.RuleItems.Skip(2)).ToList());
                        }
                    }

                    if (StudsMarkingRules.ModuleMarkNamingRule == null)
                    {
                        StudsMarkingRules.ModuleMarkNamingRule = CNCMarkingRule.CreateDefaultModuleMarkingRules();
                    }
                    if (StudsMarkingRules.AnnotationNamingRule == null)
                    {
                        StudsMarkingRules.AnnotationNamingRule = CNCMarkingRule.CreateDefaultAnnotationRules();
                    }
					if (StudsMarkingRules.ElementNumberNamingRule == null)
                    {
                        StudsMarkingRules.ElementNumberNamingRule = CNCMarkingRule.CreateDefaultElementNumberRules();
                    }
					if (StudsMarkingRules.GroupNamingRule == null)
                    {
                        StudsMarkingRules.GroupNamingRule = CNCMarkingRule.CreateDefaultGroupRules();
                    }
					if (StudsMarkingRules.AssemblyNumberNamingRule == null)
                    {
                        StudsMarkingRules.AssemblyNumberNamingRule = CNCMarkingRule.CreateDefaultAssemblyNumberNumberRules();
                    }
                }
                // Wooden details get the reorder but only a module mark default.
                if (WoodenDetailsMarkingRules != null)
                {
                    if (WoodenDetailsMarkingRules.CommonNamingRule != null && !WoodenDetailsMarkingRules.CommonNamingRule.RuleItems.IsNullOrEmptyIList())
                    {
                        if (WoodenDetailsMarkingRules.CommonNamingRule.RuleItems[0] is CNCPartNameNI && WoodenDetailsMarkingRules.CommonNamingRule.RuleItems.Count > 1)
                        {
                            WoodenDetailsMarkingRules.CommonNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>()
                        {
                            WoodenDetailsMarkingRules.CommonNamingRule.RuleItems[1],WoodenDetailsMarkingRules.CommonNamingRule.RuleItems[0],
                        }.Concat(WoodenDetailsMarkingRules.CommonNamingRule.RuleItems.Skip(2)).ToList());
                        }
                    }

                    if (WoodenDetailsMarkingRules.ModuleMarkNamingRule == null)
                    {
                        WoodenDetailsMarkingRules.ModuleMarkNamingRule = CNCMarkingRule.CreateDefaultModuleMarkingRules();
                    }
                }
                // Siding gets the reorder plus module mark and annotation defaults.
                if (SidingMarkingRules != null)
                    {
                        if (SidingMarkingRules.CommonNamingRule != null && !SidingMarkingRules.CommonNamingRule.RuleItems.IsNullOrEmptyIList())
                        {
                            if (SidingMarkingRules.CommonNamingRule.RuleItems[0] is CNCPartNameNI && SidingMarkingRules.CommonNamingRule.RuleItems.Count > 1)
                            {
                                SidingMarkingRules.CommonNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>()
                            {
                                SidingMarkingRules.CommonNamingRule.RuleItems[1],SidingMarkingRules.CommonNamingRule.RuleItems[0],
                            }.Concat(SidingMarkingRules.CommonNamingRule.RuleItems.Skip(2)).ToList());
                            }
                        }

                        if (SidingMarkingRules.ModuleMarkNamingRule == null)
                        {
                            SidingMarkingRules.ModuleMarkNamingRule = CNCMarkingRule.CreateDefaultModuleMarkingRules();
                        }

					if (SidingMarkingRules.AnnotationNamingRule == null)
                    {
                        SidingMarkingRules.AnnotationNamingRule = CNCMarkingRule.CreateDefaultAnnotationRules();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the folder for configuration files and tries to create it; creation errors are
        /// swallowed, so the path may not exist when it is returned.
        /// </summary>
        public static string GetPath(string directoryByMainConfig)
        {
           // This cleanup runs on every call, even when directoryByMainConfig is given, so the
           // "CNC Marking Configurations" folder under the application data folder is deleted each
           // time.
           List<string> directoriesToDelete = new List<string>()
                {
                    Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), "CNC Marking Configurations")
                };
           directoriesToDelete.ForEach(x=> InputOutputUtilities.DeleteDirectory(x));
           // The default is the "V2" folder under application data.
           string path = Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), "CNC Marking Configurations V2");
           
           // A non-blank main-config folder replaces the default with its own "CNC Marking
           // Configurations" subfolder. It has the same name as the folder deleted above but sits
           // under a different parent, so it is not removed.
           if (!string.IsNullOrWhiteSpace(directoryByMainConfig))
           {
               path = Path.Combine(directoryByMainConfig, "CNC Marking Configurations");
           }
           try
           {
               if (!Directory.Exists(path))
               {
                   Directory.CreateDirectory(path);
               }
           }
           catch
           {
           }

           return path;
        }

        #endregion
    }
}
