using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Ac.Mui;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions;
using EltaTo.Repository.Configuration;
using EltaTo.Utilities;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs 
{
    /// <summary>
    /// Class used for serialzing configuration to 
    /// </summary>
    public class SmartDetailsConfiguration : INotifyPropertyChanged, IXmlConfiguration
    {
        /// <summary>
        /// Field initializers have already run here, so the lists filled by the two Init calls
        /// exist. Any exception from the three steps is swallowed, so a failure in InitCategories
        /// also skips the later steps and leaves the lists as far as they got. XmlSerializer runs
        /// this same parameterless constructor before it fills properties from a file.
        /// </summary>
        public SmartDetailsConfiguration()
        {
            try
            {
                InitCategories();
                InitSelectCategoryList();
                // Replaces the empty initial list with the line-based structural types from the
                // cache controller. The LineBasedStructuralTypes property exposes this same list
                // object.
                _linetbasedtructuralTypes = SmartDetailsCacheController.GetLineBasedStructuralTypesFina();
            }
            catch
            {
            }
           
        }

        /// <summary>
        /// List of elements that could be placed on certain point of host
        /// </summary>
        [XmlIgnore]
        private List<ElementAndIdAndName> _elementTypeCategories = new List<ElementAndIdAndName>();

        /// <summary>
        /// One tracker per configuration instance remembers the category and name held before the
        /// first host category change, so that Persist can delete the file left in the old category
        /// folder. The field is private, so XmlSerializer never writes it, whatever attribute it
        /// carries.
        /// </summary>
        [XmlIgnore] 
        private readonly DetailsConfigurationCategoryChange _changedHostCategory = new DetailsConfigurationCategoryChange();

        /// <summary>
        /// General List of host locations. These will be displayed on certain element level "h" or conecting element should be placed at its top face of bottom face.
        /// </summary>
        [XmlIgnore] 
        private List<ElementAndIdAndName> _linetbasedtructuralTypes = new List<ElementAndIdAndName>();

        /// <summary>
        /// Display list for a category picker: a localized cNone entry with an invalid id comes
        /// first, then one entry per connection category when a document is open. InitCategories
        /// fills it once.
        /// </summary>
        [XmlIgnore] 
        private List<ElementIdAndName> _categories = new List<ElementIdAndName>();

        /// <summary>
        /// Acts as the guard for InitCategories: while this list is non-empty, the category lists
        /// are not rebuilt.
        /// </summary>
        [XmlIgnore] 
        private List<BuiltInCategory> _categorriesTypes = new List<BuiltInCategory>();

        /// <summary>
        /// Public field, so XmlSerializer can see it, but ShouldSerializePlacementOrder returns
        /// false, so new files carry no PlacementOrder element. Once this is non-null,
        /// GetAllConfigRules builds its result from this order instead of returning Rules directly.
        /// </summary>
        public SmartDetailsPlacementOrder PlacementOrder;

        /// <summary>
        /// List of Rules. 
        /// </summary>
        private List<SDRule> _rules;

        /// <summary>
        /// Serialized rule list. GetAllConfigRules may return this very list instance, so its null
        /// removal and tab renumbering act on these rules in place.
        /// </summary>
        public List<SDRule> Rules
        {
            get { return _rules; }
            set { _rules = value; }
        }

        /// <summary>
        /// Figures out the configuration type based on rules.
        /// For now:
        /// if any of rules are copy and are SplitRuleType, then it is SplitsConfiguration else DetailsConfiguration.
        /// </summary>
        /// <returns></returns>
        public SmartDetailsConfigurationType GetConfigType()
        {
            // Rules must be non-null here, because Any on a null list throws. One split rule is
            // enough: a list of nine detail rules and one rule whose IsSplitRule is true yields
            // Splits, and an empty list yields Details.
            if (Rules.Any(x=>x.IsSplitRule))
            {
                return SmartDetailsConfigurationType.Splits;

            }
            return SmartDetailsConfigurationType.Details;
        }

        /// <summary>
        /// check if configuration type if split configuration 
        /// </summary>
        /// <returns></returns>
        public bool IsSplitConfiguration()
        {
            // Recomputes the type from the current rules on each call, so adding or removing a
            // split rule changes the answer at once. The category change logic relies on this to
            // pick the allowed hosts.
            return GetConfigType()== SmartDetailsConfigurationType.Splits;
        }

        /// <summary>
        /// Used when reloading FamilySymbols so one can re set the FamilySymbols Collections to rules
        /// </summary>
        public void RefreshDetailFamilySymbols()
        {
            // Goes through GetAllConfigRules, so null rules are skipped and tab indexes are
            // renumbered as a side effect before each rule reloads its family symbol.
            GetAllConfigRules().ForEachExt(r => r.RefreshDetailFamilySymbol());
        }

        /// <summary>
        /// Host Element Instances
        /// </summary>
        [XmlIgnore]
        public Document document { get; set; } = DetailSettings.doc;

        /// <summary>
        /// See <see cref="_elementTypeCategories"/>
        /// </summary>
        [XmlIgnore]
        public List<ElementAndIdAndName> ElementTypeCategories
        {
            get
            {
               
                return _elementTypeCategories;
            }
            set { _elementTypeCategories = value; }
        }
        /// <summary>
        /// See <see cref="_linetbasedtructuralTypes"/>
        /// </summary>
        [XmlIgnore]
        public List<ElementAndIdAndName> LineBasedStructuralTypes
        {
            get
            {
                return _linetbasedtructuralTypes;
            }
            set
            {_linetbasedtructuralTypes = value;}
        }
        
        /// <summary>
        /// See <see cref="_categories"/>
        /// </summary>
        [XmlIgnore]
        public List<ElementIdAndName> Categories
        {
            get
            {
                
                return _categories;
            }
            set
            {
                _categories = value;
            }
        }

        /// <summary>
        /// Stamped with the creation time and written to the XML. Persist overwrites it with the
        /// save time, and loading a file replaces it with the stored value when the element is
        /// present.
        /// </summary>
        public System.DateTime Date = DateTime.Now;

        /// <summary>
        /// Each new instance gets a fresh GUID string. A deserialized configuration receives the
        /// stored value through the setter when the file has one, so the generated value survives
        /// only otherwise.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        public string GUID { get { return _GUID; } set { _GUID = value; } }

        /// <summary>
        /// Starts empty rather than null. Persist uses it as the file name when no explicit name is
        /// passed, so an empty name gives a file named only ".xml" in the folder.
        /// </summary>
        private string _configurationName = "";

        public string ConfigurationName
        {
            get { return _configurationName; }
            set { _configurationName = value; }
        }

        /// <summary>
        /// Always holds an instance after construction, so readers need no null check unless code
        /// or a file sets it to null.
        /// </summary>
        public Model.Configurations.ConfigurationGroup ConfigurationGroup { get; set; } = new Model.Configurations.ConfigurationGroup();

        private string _elementCategory;
        public string ElementCategory
        {
            // Lazily falls back to the localized caption stored under the key globalCaptionWalls
            // and keeps it in the field. That first read neither raises PropertyChanged nor runs
            // the category change logic, and it does not set ElementCategoryName.
            get
            {
                if (_elementCategory == null)
                {
                    _elementCategory = Ac.Mui.Localization.GetString("globalCaptionWalls");
                }
                return _elementCategory;
            }
            set
            {
                // The raw field value is captured before it is overwritten. On the first
                // assignment, for example during XML loading, it is null, so
                // OnConfigurationCategoryChanged does nothing.
                var oldCategory = _elementCategory;
                _elementCategory = value;
                // Listeners are notified before the rules are realigned, so a handler that reads
                // rule categories at this moment still sees the old ones.
                OnPropertyChanged("ElementCategory");
                OnConfigurationCategoryChanged(oldCategory, _elementCategory);
                // Keeps ElementCategoryName in step with each assignment, as the ToString of the
                // built-in category found for the given name.
                ElementCategoryName = SmartDetailSupportedCategories.GetBuiltInCategoryFromName(value).ToString();
            }
        }

        //Last Selected Treeview Node Index
        private int _selectedTreeNodeIndex;

        /// <summary>
        /// Stored in the XML with the configuration so that the last selected tree node can be
        /// restored. No range check is done here.
        /// </summary>
        public int SelectedTreeNodeIndex
        {
            get { return _selectedTreeNodeIndex; }
            set
            {
                _selectedTreeNodeIndex = value;
            }
        }

        //Last Selected xaml tab Index
        private int _selectedTabIndex;

        /// <summary>
        /// Persisted like the tree node index. It is separate from the per-rule SelectedTabIndex
        /// that GetAllConfigRules renumbers.
        /// </summary>
        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set { _selectedTabIndex = value; }
        }

        //Set configuration based on one rule. This is to be used only for inserting a new rule.
        private bool _configForOneRule;
        /// <summary>
        /// Not written to XML, so it is false on every loaded configuration until code sets it.
        /// </summary>
        [XmlIgnore]
        public bool ConfigForOneRule
        {
            get { return _configForOneRule; }
            set { _configForOneRule = value; }
        }


        //Set this value to true whenever using save options from Toolbar Control.
        private bool _configBySave;
        /// <summary>
        /// Also kept out of the XML, so a loaded configuration always starts with false here.
        /// </summary>
        [XmlIgnore]
        public bool ConfigBySave
        {
            get { return _configBySave; }
            set { _configBySave = value; }
        }

        private string _elementCategoryName;

        /// <summary>
        /// Normally set as a side effect of the ElementCategory setter. It is also a public
        /// serialized property, so it can be assigned on its own and then disagree with
        /// ElementCategory.
        /// </summary>
        public string ElementCategoryName
        {
            get { return _elementCategoryName; }
            set { _elementCategoryName = value; }
        }

        //Pre-Defined configuration flag
        private bool _IsPedefinedConfig;

        /// <summary>
        /// Set to true by GetDefaultConfiguration and saved with the file.
        /// </summary>
        public bool IsPedefinedConfig
        {
            get { return _IsPedefinedConfig; }
            set { _IsPedefinedConfig = value; }
        }

        /// <summary>
        /// Excluded from XML, so it is false on any freshly loaded configuration.
        /// </summary>
        [XmlIgnore]
        public bool IsEmptyConfig { get; set; }

        /// <summary>
        /// XmlSerializer calls ShouldSerializeX before it writes a member named X. Returning false
        /// keeps PlacementOrder out of every saved file.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePlacementOrder()
        {
            return false;
        }

        private bool _joinIntoSystem;
        public bool JoinIntoSystem
        {
            get { return _joinIntoSystem; }
            set
            {
                _joinIntoSystem = value;

                // The value is copied into each rule's DetailSettings, skipping null rules and
                // rules without DetailSettings, so the configuration flag and the per-rule flags
                // agree right after assignment. A rule added later does not receive it from here.
                foreach (var rule in GetAllConfigRules())
                {
                    if (rule?.DetailSettings == null)
                    {
                        continue;
                    }
                    rule.DetailSettings.JoinIntoSystem = value;
                }
                // PropertyChanged fires after the rules are updated, so a bound view that reads
                // rule settings in its handler sees the new value.
                OnPropertyChanged("JoinIntoSystem");
            }
        }

        /// <summary>
        /// Default gap value. It reaches the rules only when the setter runs, not at construction.
        /// </summary>
        private double _maxGap = 3.280839;
        public double MaxGap
        {
            get { return _maxGap; }
            set
            {
                _maxGap = value;
                // Same propagation as JoinIntoSystem: each rule that has DetailSettings receives
                // the new gap. There is no range check, so zero or negative values pass straight
                // through.
                foreach (var rule in GetAllConfigRules())
                {
                    if (rule?.DetailSettings == null)
                    {
                        continue;
                    }
                    rule.DetailSettings.MaxGap = value;
                }
                OnPropertyChanged("MaxGap");
            }
        }


        //OnPropertyChanged Event - To be used only for above properties.
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the delegate to a local before invoking it, so a handler removed between the null
        /// check and the call cannot cause a null reference.
        /// </summary>
        public void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Called from the ElementCategory setter with the raw previous value. Any exception inside
        /// is swallowed, which leaves the rules processed so far changed and the rest as they were.
        /// </summary>
        private void OnConfigurationCategoryChanged(string oldCategory, string newCategory)
        {
            try
            {
                // Proceeds only for a real change from a non-blank value: A to B proceeds, but
                // null to A and B to B do not. Only the first change is recorded, so after A to B
                // and then B to C before a save, the tracker still holds A, and the host filters
                // were reset only when A was recorded.
                if (!string.IsNullOrWhiteSpace(oldCategory) && oldCategory != newCategory)
                {
                    //Sets the original category
                    //This is work-arround to avoid using odd filters in Selection.
                    //fixing this would require implementation of filters settable from within old rules
                    //Unable to due to missing knowledge in old code of what guid and index belongs to which rule.
                    if (!_changedHostCategory.OriginalCategoryWasChanged()) _changedHostCategory.SetOriginalCategoryAfterChange(oldCategory, ConfigurationName, this);

                    // The allowed host categories depend on the new category and on whether the
                    // current rules make this a split configuration.
                    var allowedHosts = DetailCategoriesConverter.AllowCategory(newCategory, IsSplitConfiguration());
                    foreach (var rule in GetAllConfigRules())
                    {
                        // A rule is touched only when the allowed list is non-empty and the rule's
                        // selected category is not in it, so an empty list means no realignment at
                        // all. Such a rule gets the first allowed category.
                        if (allowedHosts.Any() && !allowedHosts.Contains(rule.DetailSettings.SelectCategory))
                        {
                            rule.DetailSettings.SelectCategory = allowedHosts.FirstOrDefault();

                            // When IsMepHanges holds for the tool type, switching between a
                            // fabrication-part category and a non-fabrication one also clears the
                            // rule's family type to an invalid id. Switching within the same kind
                            // keeps the type.
                            if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
                            {
                                var newBic = SmartDetailSupportedCategories.GetBuiltInCategoryFromName(newCategory);
                                var oldBic = SmartDetailSupportedCategories.GetBuiltInCategoryFromName(oldCategory);
                                if ((newBic.IfFabricationParts() != oldBic.IfFabricationParts()))
                                {//Empty Type
                                    if (rule.DetailSettings.FamilySymbolId != ElementId.InvalidElementId)
                                    {
                                        rule.DetailSettings.FamilySymbolId = ElementId.InvalidElementId;
                                    }
                                }
                            }

                            // Raised with the name FamilySymbolID for every realigned rule,
                            // whether or not its family type was cleared.
                            rule.DetailSettings.OnPropertyChanged("FamilySymbolID");
                        }
                    }
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Gets default configration based on config type enum...For now only for Details and Splits are handled.
        /// </summary>
        /// <param name="configType"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static SmartDetailsConfiguration GetDefaultConfiguration(SmartDetailsConfigurationType configType, string name)
        {
            // The migrator builds the default rules for the given type. The name and the
            // predefined flag are set afterwards through plain setters with no side effects.
            var config = SmartDetailsConfigurationMigrator.CreateDefaultConfiguration(configType);
            config.ConfigurationName = name;
            config.IsPedefinedConfig = true;
            return config;
            
        }
        public void InitDetailSettinsGroupBox()
        {
            // Gives every rule without DetailSettings a fresh instance. Persist,
            // SetSideOffsetByGravityPoint, the category change logic and the filter reset read
            // rule.DetailSettings without a null check, so this has to run on a loaded
            // configuration before they do.
            foreach (var rule in GetAllConfigRules())
            {
               if(rule.DetailSettings==null)
                    rule.DetailSettings = new DetailSettings();

            }
        }
        /// <summary>
        /// Saves the configuration as "&lt;name&gt;.xml" in folder, creating the folder if needed.
        /// A failed save returns false.
        /// </summary>
        internal bool Persist(string folder="",string name="", ObservableCollectionEx<TreeViewNodeProvider> treeNodes = null)
        {
            try
            {
                // Before writing, every rule that inserts details with a by-gravity-point layout
                // direction gets YSideOffset 0, so the stored offset for those rules is always 0.
                // SetSideOffsetByGravityPoint is the method that sets it back to
                // SideOffsetByGravityPoint.
                foreach (var rule in GetAllConfigRules())
                {
                    if (rule.DetailSettings.InsertDetails && rule.XAxis.LayoutDirection == LayoutDirection.ByGravityPoint)
                        rule.YAxis.YSideOffset = 0; 

                }

                // The saved date is the time of this call. It is set even when the write below
                // fails.
                Date = DateTime.Now;
                // An existing folder is reused. An empty folder string makes
                // Directory.CreateDirectory throw, and the catch turns that into a false result.
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                // An explicit name wins. With a blank name the file is named after
                // ConfigurationName: for example, folder X with ConfigurationName Beam gives
                // X\Beam.xml.
                if(string.IsNullOrWhiteSpace(name))
                    AppDomainUtils.ApplicationData.SerializeXmlWithPath(this,Path.Combine(folder, ConfigurationName + ".xml"));
                else
                    AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(folder, name + ".xml"));

                // This runs only after the new file is written, so a failed save keeps the old
                // file. It deletes the file saved under the category in use before the host
                // category was changed, and otherwise that file would stay behind in the other
                // category's folder.
                _changedHostCategory.RemoveFilesOfOldOriginalCategory(folder);
            }
            catch(Exception)
            {
                // Any exception, whether from directory creation, serialization or the old-file
                // deletion, ends here. The in-memory changes made above, the offsets and Date,
                // remain.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Purpose of this method is to get configuration from a local Repository. Folder parameter is passed based on host element category.
        /// Example, if host element category is "Floors", then "Floors" will be passed in folder parameter.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="folder"></param>
        /// <param name="configType"></param>
        /// <returns></returns>
        public static SmartDetailsConfiguration Get(string name, string folder, SmartDetailsConfigurationType configType)
        {
            try
            {
                // The folder argument arrives as a category display name and is mapped to its
                // repository folder name before the path is built.
                folder = SmartDetailsGlobalSettings.ConvertFromCategoryDisplayNameToRepositoryFolderName(folder);
                var configPath = DetailsConfigurationManagerBase.GetConfigurationPath(configType);
                // The path is the configuration root for the type, then the folder, then the name
                // plus .xml. A deserialized object that is not a SmartDetailsConfiguration becomes
                // null through the as cast.
                var result = AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(SmartDetailsConfiguration), Path.Combine(configPath + @"\" + folder + @"\" , name + ".xml"), false) as SmartDetailsConfiguration;
                // Converts connection type data from older formats in the loaded object, which is
                // then returned as the migrator leaves it.
                MigrateConnectionTypeFromDepricatedVersions.GetMigrator().Migrate(result);
                return result;
            }
            catch
            {

            }
            // Reached only when a step above throws, so callers get null rather than an exception.
            return null;

        }
        
        /// <summary>
        /// Ensures that is value is set correctly for each tabitem,
        /// if not it will set default value for correct one.
        /// ie. location rule Avoid is not allowed if gravity point and will set Decrease..
        /// </summary>
        public void SetDefaultLocationValue()
        {
            foreach (var rule in GetAllConfigRules())
            {
                // The converter is built per rule, because the allowed layout rules depend on
                // whether the rule is line based and on its layout direction.
                var converter = new LayoutRuleConverter(rule.IsLineBasedRule(), true, rule.XAxis.LayoutDirection);
                var allow = converter.Allow(rule.XAxis.LayoutRule, rule.XAxis.LayoutDirection == LayoutDirection.ByGravityPoint);
                if (!allow)
                {
                    // A rejected value is replaced by the converter's first allowed value for the
                    // same gravity-point case. Values that are allowed are left unchanged.
                    rule.XAxis.LayoutRule = converter.GetFirstAllowedValue(rule.XAxis.LayoutDirection == LayoutDirection.ByGravityPoint);
                }
            }
        }
        /// <summary>
        /// Resets the selected Tab index, this is used to preserve last visible tabs on the xaml.
        /// </summary>
        /// <param name="rules"></param>
         public void SetSelectedTabIndexes(List<SDRule> rules = null )
        {
            // With no list given, it reads GetAllConfigRules, which calls back here with its own
            // non-null result. The renumbering therefore runs twice but does not loop.
            if (rules == null)
            {
                rules = GetAllConfigRules();
            }
            int count = 0;
            // Null entries are skipped without taking a number. For example, with a, null, b, a
            // gets 0 and b gets 1, so the indexes are dense and follow list order.
            foreach(SDRule rule in rules.Where(r => r != null))
            {
                rule.SelectedTabIndex = count;
                count++;
            }
        }
        
        /// <summary>
        /// Purpose of this method is to set Default values when importing configurations.
        /// </summary>
        public void SetDefaultValues()
        {
            // The three passes run in this order, each over all rules from GetAllConfigRules, so
            // the direction and layout checks see rules whose maximal distances have already been
            // defaulted.
            SetDefaultLocationValueAndFixedMaximalDistance();
            SetDefaultConnectionDirectionValue();
            SetDefaultLocationValue();
        }

     
        /// <summary>
        /// Purpose of this method is to set Location and fixed maximal distance default values.
        /// </summary>
        public void SetDefaultLocationValueAndFixedMaximalDistance()
        {
            foreach (var rule in GetAllConfigRules())
            {
                // Only exactly zero counts as unset and becomes 1.0. Negative or other values are
                // kept: 0 becomes 1.0, while 0.5 stays 0.5. The Y axis is handled the same way.
                if (rule.XAxis.FixedMaximalDistance == 0)
                {
                    rule.XAxis.FixedMaximalDistance = 1.0;
                }
                if (rule.YAxis.YFixedMaximalDistance == 0)
                {
                    rule.YAxis.YFixedMaximalDistance = 1.0;
                }

            }
        }
        /// <summary>
        /// Purpose of this method is to set Connection Direction default values.
        /// </summary>
        public void SetDefaultConnectionDirectionValue()
        {
            // Enum.GetValues returns the values sorted by their underlying value, which fixes the
            // order in which replacements are tried below.
            var connDirectionEnun = Enum.GetValues(typeof(ConnectionDirection));
            foreach (var rule in GetAllConfigRules())
            {
                SetDefaultConnectionDirectionValue(rule, connDirectionEnun);
            }
        }
        /// <summary>
        /// Purpose of this method is to set Connection Direction for a given rule.
        /// Assumption here is that value in rule may not be correct...
        /// </summary>
        /// <param name="rule"></param>
        /// <param name="connDirectionEnun"></param>
        public static void SetDefaultConnectionDirectionValue(SDRule rule, Array connDirectionEnun) 
        {
            // A rule whose current direction is allowed is left alone. Otherwise the enum values
            // are tried in the given order and the first allowed one is applied through
            // OverrideConnectionDirection. If none is allowed, the rule keeps its current value.
            if (!ConnectionEnumUtils.IsConnectionRuleAllowed(rule.ConnTypeSettings.ConnectionDirection, rule))
            {
                foreach (var item in connDirectionEnun)
                {
                    if (ConnectionEnumUtils.IsConnectionRuleAllowed((ConnectionDirection)item, rule))
                    {
                        rule.ConnTypeSettings.OverrideConnectionDirection((ConnectionDirection)item);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Set Side Offset equal to SideOffsetByGravityPoint if InsertDetails is set to True and if primary connector direction is ByGravityPoint.
        /// </summary>
        public void SetSideOffsetByGravityPoint()
        {
            foreach (var rule in GetAllConfigRules())
            {
                // Counterpart of the reset in Persist: rules that insert details with a
                // by-gravity-point direction take SideOffsetByGravityPoint as their YSideOffset,
                // and other rules keep their offset.
                if (rule.DetailSettings.InsertDetails && rule.XAxis.LayoutDirection == LayoutDirection.ByGravityPoint)
                {
                    rule.YAxis.YSideOffset = rule.YAxis.SideOffsetByGravityPoint;
                }
            }
        }

        //IMPORTANT!! DO NOT DELETE this method!!!
        //This is a fix for Detail with Settings imported from previous 2020 version.
        /// <summary>
        /// This is a cheat sheet for messy code below "SetHosts" in ImportConfigurations. This wipes out all elements in tabsmap and rebuilds it once again based on nodes map.
        /// I dont fully understand why and how the TabsMap resolver broke. This needs clean up.
        /// </summary>
        /// <returns></returns>
        public List<SDRule> GetAllConfigRules()
        {
            var result = new List<SDRule>();
            // The ordered path runs when a placement order exists or Rules is null; otherwise
            // Rules is returned as it is. With Rules null, this path creates a PlacementOrder and
            // yields an empty list. From then on the ordered path is used even after Rules is
            // assigned, so rule types not named in the order are left out.
            if ((PlacementOrder != null || Rules == null))
            {
                if (PlacementOrder == null)
                    PlacementOrder = new SmartDetailsPlacementOrder();

                // Init runs on every call, before Order is read.
                PlacementOrder.Init();
                foreach (var item in PlacementOrder.Order)
                {
                    // Each case appends the rules of one type in their relative order within
                    // Rules. The result is therefore grouped by the order's sequence, not by
                    // position in Rules.
                    switch (item)
                    {
                        case SmartDetailsTreeNodeType.HorizontalLineSideRules:
                            result.AddRange(GetHorizontalLineSideRules());
                            break;
                        case SmartDetailsTreeNodeType.LineEndRules:
                            result.AddRange(GetLineEndRules());
                            break;
                        case SmartDetailsTreeNodeType.LineHeightRules:
                            result.AddRange(GetLineHeightRules());
                            break;
                        case SmartDetailsTreeNodeType.LineHeightRulesCopy:
                            result.AddRange(GetLineHeightRulesCopy());
                            break;
                        case SmartDetailsTreeNodeType.VerticalLineSideRules:
                            result.AddRange(GetVerticalLineSideRules());
                            break;
                        case SmartDetailsTreeNodeType.PointSideRules:
                            result.AddRange(GetPointSideRules());
                            break;
                        case SmartDetailsTreeNodeType.PointEndRules:
                            result.AddRange(GetPointEndRules());
                            break;
                        case SmartDetailsTreeNodeType.PointHeightRules:
                        // Both entries add the point-height rules followed by the split rules. An
                        // order that lists both types therefore adds both groups twice.
                        case SmartDetailsTreeNodeType.SplitRules:
                            result.AddRange(GetPointHeightRules());
                            result.AddRange(GetSplitRules());
                            break;
                        // Types without a case contribute nothing.
                        default:
                            continue;
                    }

                }
            }
            else
            {
                // This is the same list object as Rules, not a copy.
                result = Rules;
            }
          
            // Null entries are dropped. On the Rules path this also removes them from Rules
            // itself.
            result.RemoveAll(x => x == null);
            // Every call renumbers SelectedTabIndex on the returned rules, so any caller of this
            // method resets tab indexes as a side effect.
            SetSelectedTabIndexes(result);
            return result;
        }

        public List<SDRule> GetPointHeightRules()
        {

            // Each of these filters returns a new list with the rules of one type, in their order
            // within Rules. A null Rules gives an empty list.
            return (Rules ?? new List<SDRule>()).Where(x => x.Identity.RuleType == SmartDetailsTreeNodeType.PointHeightRules).ToList();

        }
        public List<SDRule> GetSplitRules()
        {

            // Split rules are a separate type from point-height rules, although GetAllConfigRules
            // always emits the two groups together.
            return (Rules ?? new List<SDRule>()).Where(x => x.Identity.RuleType == SmartDetailsTreeNodeType.SplitRules).ToList();

        }

        public List<SDRule> GetPointSideRules()
        {

            return (Rules ?? new List<SDRule>()).Where(x => x.Identity.RuleType == SmartDetailsTreeNodeType.PointSideRules).ToList();
        }

        public List<SDRule> GetPointEndRules()
        {

            return (Rules ?? new List<SDRule>()).Where(x => x.Identity.RuleType == SmartDetailsTreeNodeType.PointEndRules).ToList();

        }

        public List<SDRule> GetHorizontalLineSideRules()
        {

            return (Rules ?? new List<SDRule>()).Where(x => x.Identity.RuleType == SmartDetailsTreeNodeType.HorizontalLineSideRules).ToList();
        }

        public List<SDRule> GetVerticalLineSideRules()
        {

            return (Rules ?? new List<SDRule>()).Where(x => x.Identity.RuleType == SmartDetailsTreeNodeType.VerticalLineSideRules).ToList();

        }

        public List<SDRule> GetLineHeightRules()
        {

            return (Rules ?? new List<SDRule>()).Where(x => x.Identity.RuleType == SmartDetailsTreeNodeType.LineHeightRules).ToList();

        }

        public List<SDRule> GetLineHeightRulesCopy()
        {

            return (Rules ?? new List<SDRule>()).Where(x => x.Identity.RuleType == SmartDetailsTreeNodeType.LineHeightRulesCopy).ToList();

        }

        public List<SDRule> GetLineEndRules()
        {
            return (Rules ?? new List<SDRule>()).Where(x => x.Identity.RuleType == SmartDetailsTreeNodeType.LineEndRules).ToList();

        }

        /// <summary>
        /// Gets smart details configuration from given element if persisted.
        /// </summary>
        /// <param name="selection"></param>
        /// <returns></returns>
        public static SmartDetailsConfiguration GetPersistedSmartDetailsConfigurationFromHost(Element selection)
        {
            // A null selection, or an element with no persisted info, gives null.
            if (selection != null)
            {
                return IHInfo.GetPersisted(selection)?.GetDefaultSmartDetailsConfigutationFromHost();
            }
            return null;
        }

        /// <summary>
        /// Resets all settings of the given rule to new instances.
        /// </summary>
        /// <param name="rule"></param>
        /// <returns></returns>
        public static SDRule CreateNewRule(SDRule rule)
        {
            // The given rule object is changed in place and returned, not copied. Members other
            // than these four settings objects, such as its identity, are kept.
            rule.ConnTypeSettings = new ConnTypeSettings();
            rule.XAxis = new XAxisSettings();
            rule.YAxis = new YAxisSettings();
            rule.DetailSettings = new DetailSettings();
            return rule;
        }

        public static SmartDetailsConfiguration MergeConfigurationsAfterDeleteBySelected(SDRule rule, SmartDetailsConfiguration smartDetailsConfiguration)
        {
            return smartDetailsConfiguration;
        }

        /// <summary>
        /// Gets the selected hosts matching the category of the configuration.
        /// If none matches, the persisted host of the first hosted instance matching the category is returned.
        /// </summary>
        /// <param name="config"></param>
        /// <param name="selectedElements"></param>
        /// <returns></returns>
        public static List<SmartDetailHost> ExtractElementsByConfigCategory(SmartDetailsConfiguration config, List<SmartDetailHost> selectedElements)
        {
            var result = new List<SmartDetailHost>();
            foreach (var detailHost in selectedElements)
            {
                // The first pass keeps the selected hosts whose element matches the
                // configuration's category name.
                if (SmartDetailSupportedCategories.IsElementCategoryMatchingCategoryName(detailHost.Host.Instance, config.ElementCategory))
                {
                    bool include = true;
                    // Structural framing and generic model hosts also need HostInfo. Such a host
                    // without it is dropped even though its category matches.
                    if (CategoryUtils.IsElementOfCategory(detailHost.Host.Instance, BuiltInCategory.OST_StructuralFraming) || CategoryUtils.IsElementOfCategory(detailHost.Host.Instance, BuiltInCategory.OST_GenericModel))
                    {
                        include = detailHost.HostInfo != null;
                    }
                    if (include)
                    {
                        result.Add(detailHost);
                    }
                }
            }
            // Any match from the first pass is returned, and the fallback below is skipped.
            if (result.Count > 0)
            {
                return result;
            }
            // Fallback: the first selected family instance whose own host matches the category
            // wins, and the result holds only the persisted host built from it. For example, two
            // selected instances hosted on matching elements give a list of one, built from the
            // first.
            foreach (var detailHost in selectedElements)
            {
                var instance = detailHost.Host.Instance as FamilyInstance;
                if (instance?.Host != null && SmartDetailSupportedCategories.IsElementCategoryMatchingCategoryName(instance.Host, config.ElementCategory))
                {
                    result.Add(IHInfo.GetPersisteDetailHost(instance));
                    return result;
                }
            }
            // With no match at all, the input list itself is returned, neither a copy nor an empty
            // list.
            return selectedElements;
        }

        #region SHOULD SERIALIZE SplitRules OBSOLETE
        /// <summary>
        /// Every method in this region returns false, so XmlSerializer writes none of the obsolete
        /// properties below. Reading still fills them from older files that contain them.
        /// EditorBrowsable Never hides these methods from code completion.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointSideFaces()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointSideFaces2()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointSideFaces3()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointSideFaces4()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointSideFaces5()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointSideFaces6()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointSideFaces7()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointSideFaces8()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointSideFaces9()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointSideFaces10()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointEndFaces()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointEndFaces2()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointEndFaces3()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointEndFaces4()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointEndFaces5()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointEndFaces6()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointEndFaces7()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointEndFaces8()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointEndFaces9()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointEndFaces10()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointBased()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointBased2()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointBased3()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointBased4()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointBased5()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointBased6()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointBased7()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointBased8()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointBased9()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointBased10()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointBasedSplit()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointBasedSplit2()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointBasedSplit3()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointBasedSplit4()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointBasedSplit5()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointBasedSplit6()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointBasedSplit7()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePointBasedSplit8()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineSideFaces()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineSideFaces2()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineSideFaces3()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineSideFaces4()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineSideFaces5()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineSideFaces6()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineSideFaces7()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineSideFaces8()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineEndFaces()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineEndFaces2()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineEndFaces3()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineEndFaces4()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineEndFaces5()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineEndFaces6()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineEndFaces7()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineEndFaces8()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineTopBottomBased()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineTopBottomBased2()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineTopBottomBased3()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineTopBottomBased4()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineTopBottomBased5()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineTopBottomBased6()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineTopBottomBased7()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineTopBottomBased8()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineTopBottomBasedCopy()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineTopBottomBasedCopy2()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineTopBottomBasedCopy3()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineTopBottomBasedCopy4()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineTopBottomBasedCopy5()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineTopBottomBasedCopy6()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineTopBottomBasedCopy7()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineTopBottomBasedCopy8()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineVerticalSideFaces()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineVerticalSideFaces2()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineVerticalSideFaces3()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineVerticalSideFaces4()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineVerticalSideFaces5()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineVerticalSideFaces6()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineVerticalSideFaces7()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineVerticalSideFaces8()
        {
            return false;
        }
        #endregion SHOULD SERIALIZE SplitRules OBSOLETE

        //SplitRules OBSOLETE
        public PointSideFaces PointSideFaces { get; set; }
        public PointSideFaces PointSideFaces2 { get; set; }
        public PointSideFaces PointSideFaces3 { get; set; }
        public PointSideFaces PointSideFaces4 { get; set; }
        public PointSideFaces PointSideFaces5 { get; set; }
        public PointSideFaces PointSideFaces6 { get; set; }
        public PointSideFaces PointSideFaces7 { get; set; }
        public PointSideFaces PointSideFaces8 { get; set; }
        public PointSideFaces PointSideFaces9 { get; set; }
        public PointSideFaces PointSideFaces10 { get; set; }
        public PointEndFaces PointEndFaces { get; set; }
        public PointEndFaces PointEndFaces2 { get; set; }
        public PointEndFaces PointEndFaces3 { get; set; }
        public PointEndFaces PointEndFaces4 { get; set; }
        public PointEndFaces PointEndFaces5 { get; set; }
        public PointEndFaces PointEndFaces6 { get; set; }
        public PointEndFaces PointEndFaces7 { get; set; }
        public PointEndFaces PointEndFaces8 { get; set; }
        public PointEndFaces PointEndFaces9 { get; set; }
        public PointEndFaces PointEndFaces10 { get; set; }
        public PointBased PointBased { get; set; }
        public PointBased PointBased2 { get; set; }
        public PointBased PointBased3 { get; set; }
        public PointBased PointBased4 { get; set; }
        public PointBased PointBased5 { get; set; }
        public PointBased PointBased6 { get; set; }
        public PointBased PointBased7 { get; set; }
        public PointBased PointBased8 { get; set; }
        public PointBased PointBased9 { get; set; }
        public PointBased PointBased10 { get; set; }
        /// <summary>
        /// Unlike most obsolete groups, the split entries start as new instances, so
        /// GetSplitRulesObsolete returns eight objects unless some were set to null.
        /// </summary>
        public PointBased PointBasedSplit { get; set; } = new PointBased();
        public PointBased PointBasedSplit2 { get; set; } = new PointBased();
        public PointBased PointBasedSplit3 { get; set; } = new PointBased();
        public PointBased PointBasedSplit4 { get; set; } = new PointBased();
        public PointBased PointBasedSplit5 { get; set; } = new PointBased();
        public PointBased PointBasedSplit6 { get; set; } = new PointBased();
        public PointBased PointBasedSplit7 { get; set; } = new PointBased();
        public PointBased PointBasedSplit8 { get; set; } = new PointBased();
        public LineSideFaces LineSideFaces { get; set; }
        public LineSideFaces LineSideFaces2 { get; set; }
        public LineSideFaces LineSideFaces3 { get; set; }
        public LineSideFaces LineSideFaces4 { get; set; }
        public LineSideFaces LineSideFaces5 { get; set; }
        public LineSideFaces LineSideFaces6 { get; set; }
        public LineSideFaces LineSideFaces7 { get; set; }
        public LineSideFaces LineSideFaces8 { get; set; }
        public LineEndFaces LineEndFaces { get; set; }
        public LineEndFaces LineEndFaces2 { get; set; }
        public LineEndFaces LineEndFaces3 { get; set; }
        public LineEndFaces LineEndFaces4 { get; set; }
        public LineEndFaces LineEndFaces5 { get; set; }
        public LineEndFaces LineEndFaces6 { get; set; }
        public LineEndFaces LineEndFaces7 { get; set; }
        public LineEndFaces LineEndFaces8 { get; set; }
        public LineTopBottomBased LineTopBottomBased { get; set; }
        public LineTopBottomBased LineTopBottomBased2 { get; set; }
        public LineTopBottomBased LineTopBottomBased3 { get; set; }
        public LineTopBottomBased LineTopBottomBased4 { get; set; }
        public LineTopBottomBased LineTopBottomBased5 { get; set; }
        public LineTopBottomBased LineTopBottomBased6 { get; set; }
        public LineTopBottomBased LineTopBottomBased7 { get; set; }
        public LineTopBottomBased LineTopBottomBased8 { get; set; }
        /// <summary>
        /// These also start as new instances, so they are non-null even when a file does not
        /// contain them.
        /// </summary>
        public LineTopBottomBasedCopy LineTopBottomBasedCopy { get; set; } = new LineTopBottomBasedCopy();
        public LineTopBottomBasedCopy LineTopBottomBasedCopy2 { get; set; } = new LineTopBottomBasedCopy();
        public LineTopBottomBasedCopy LineTopBottomBasedCopy3 { get; set; } = new LineTopBottomBasedCopy();
        public LineTopBottomBasedCopy LineTopBottomBasedCopy4 { get; set; } = new LineTopBottomBasedCopy();
        public LineTopBottomBasedCopy LineTopBottomBasedCopy5 { get; set; } = new LineTopBottomBasedCopy();
        public LineTopBottomBasedCopy LineTopBottomBasedCopy6 { get; set; } = new LineTopBottomBasedCopy();
        public LineTopBottomBasedCopy LineTopBottomBasedCopy7 { get; set; } = new LineTopBottomBasedCopy();
        public LineTopBottomBasedCopy LineTopBottomBasedCopy8 { get; set; } = new LineTopBottomBasedCopy();
        public LineVerticalSideFaces LineVerticalSideFaces { get; set; }
        public LineVerticalSideFaces LineVerticalSideFaces2 { get; set; }
        public LineVerticalSideFaces LineVerticalSideFaces3 { get; set; }
        public LineVerticalSideFaces LineVerticalSideFaces4 { get; set; }
        public LineVerticalSideFaces LineVerticalSideFaces5 { get; set; }
        public LineVerticalSideFaces LineVerticalSideFaces6 { get; set; }
        public LineVerticalSideFaces LineVerticalSideFaces7 { get; set; }
        public LineVerticalSideFaces LineVerticalSideFaces8 { get; set; }

        public List<SDRule> GetSplitRulesObsolete()
        {

            // Collects the eight split properties in numeric order and drops the null ones, so the
            // count is between zero and eight.
            return new List<SDRule>
            {
                PointBasedSplit,
                PointBasedSplit2,
                PointBasedSplit3,
                PointBasedSplit4,
                PointBasedSplit5,
                PointBasedSplit6,
                PointBasedSplit7,
                PointBasedSplit8
            }.Where(x => x != null).ToList();
        }

        /// <summary>
        /// Tracks a pending host category change between the ElementCategory setter and the next
        /// Persist. It remembers the first previous category and the configuration name at that
        /// moment, and forgets them after RemoveFilesOfOldOriginalCategory has run.
        /// </summary>
        private class DetailsConfigurationCategoryChange
        {
            private string _originalCategoryOfConfigurationBeforeChange = string.Empty;
            private string _originalConfigurationName = string.Empty;
            public void SetOriginalCategoryAfterChange(string oldOriginalCategory, string originalConfigurationName, SmartDetailsConfiguration config)
            {
                // Called only when no change is pending, so later changes before a save keep the
                // first category. The name stored is ConfigurationName at the time of the change,
                // not a name passed to Persist later.
                _originalCategoryOfConfigurationBeforeChange = oldOriginalCategory;
                _originalConfigurationName = originalConfigurationName;
                // Filters are reset here, on the first change only.
                ResetHostFilters(config);
            }

            /// <summary>
            /// Clears all filters as category has changed. This stops "stuck" filters to limit the selection of new host catefory
            /// </summary>
            /// <param name="config"></param>
            private void ResetHostFilters(SmartDetailsConfiguration config)
            {
                try
                {
                    // Each rule gets a new empty filter. An exception is swallowed and leaves the
                    // remaining rules unchanged.
                    config.GetAllConfigRules().ForEach(rule =>
                    {
                        rule.DetailSettings.Filter = new ConnectionFamilyTypeFilter();
                    });
                }
                catch 
                {
                   
                }
             
            }

            public bool OriginalCategoryWasChanged()
            {
                // A change counts as pending whenever the stored category is not blank.
                return !string.IsNullOrWhiteSpace(_originalCategoryOfConfigurationBeforeChange);
            }

            /// <summary>
            /// The purpose of this method is to remove old neste files.
            /// We need to remove Nested configs in that category folder of old value of host category.
            /// </summary>
            public void RemoveFilesOfOldOriginalCategory(string folder)
            {
                // Nothing happens unless a change is pending.
                if (OriginalCategoryWasChanged())
                {
                    // The stored display name is mapped to its repository folder name, the same
                    // way Get maps folders.
                    var folderName = SmartDetailsGlobalSettings.ConvertFromCategoryDisplayNameToRepositoryFolderName(_originalCategoryOfConfigurationBeforeChange);
                    //folder is always the same an will contain the new host Category "folderName"
                    var parent = InputOutputUtilities.GetParentDirectory(folder);
                    //parent contains many folders of names "xxxHostCategory", we remove the oldCategoryFolder and its containng file, now we no longer crash when loading configs 
                    var oldCategoryFolder = Path.Combine(parent, folderName);
                    // A category changed back to the one saved to keeps its file, the one just written.
                    if (!string.IsNullOrWhiteSpace(oldCategoryFolder) &&
                        !string.Equals(folderName, Path.GetFileName(folder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)), StringComparison.OrdinalIgnoreCase))
                    {
                        // Worked example: with folder R\B and a pending category that maps to A,
                        // this deletes R\A\N.xml, where N is the stored configuration name. If the
                        // mapped name equals B, compared without case and ignoring a trailing
                        // separator, nothing is deleted.
                        AppDomainUtils.ApplicationData.DeleteFileByFullPath(Path.Combine(oldCategoryFolder,_originalConfigurationName + ".xml"));
                    }

                    // The pending change is cleared whether or not a file was deleted, so a later
                    // save does not delete again. If the deletion throws, this line is not reached
                    // and the change stays pending for the next Persist.
                    _originalCategoryOfConfigurationBeforeChange = string.Empty; 
                }
            }
        }
        /// <summary>
        /// Initializes the fields bindings that need default values to work. Call this only if config was loaded.
        /// </summary>
        public void InitalizeConfiguration()
        {
            // Only fills missing DetailSettings on each rule.
            InitDetailSettinsGroupBox();
        }

        private void InitSelectCategoryList()
        {
            // Builds the element type list: a localized cNone entry with an invalid id, then the
            // structural framing, structural connections, generic model and duct categories under
            // their document names. Without an open document, only the cNone entry is added.
            List<BuiltInCategory> categorriesTypes = new List<BuiltInCategory>();
            categorriesTypes.Add(BuiltInCategory.OST_StructuralFraming);
            categorriesTypes.Add(BuiltInCategory.OST_StructConnections);
            categorriesTypes.Add(BuiltInCategory.OST_GenericModel);
            categorriesTypes.Add(BuiltInCategory.OST_DuctCurves);

            _elementTypeCategories.Add(new ElementAndIdAndName(null, ElementId.InvalidElementId, Localization.GetString("cNone")));
            if (DetailSettings.doc != null)
            {
                foreach (BuiltInCategory bic in categorriesTypes)
                {
                    // The category is looked up in the document's category settings by built-in
                    // category, and its Id and Name fill the entry.
                    Category selectCategory = DetailSettings.doc.Settings.Categories[bic];
                    _elementTypeCategories.Add(new ElementAndIdAndName(null, selectCategory.Id, selectCategory.Name));
                }
            }
        }

        private void InitCategories()
        {
            // Runs once per instance, because the type list doubles as the done flag.
            if (_categorriesTypes.Count == 0)
            {
                // The connection categories come from the global settings in the order returned,
                // and the cNone entry leads the display list.
                _categorriesTypes.AddRange(SmartDetailsGlobalSettings.GetSmartDetailsConnectionCategories());
                _categories.Add(new ElementIdAndName(ElementId.InvalidElementId, Localization.GetString("cNone")));
                // Without an open document, _categorriesTypes is still filled while _categories
                // holds only cNone. Because the guard then fails, the display list is not rebuilt
                // when a document opens later.
                if (DetailSettings.doc != null)
                {
                    foreach (BuiltInCategory bic in _categorriesTypes)
                    {
                        Category selectCategory = DetailSettings.doc.Settings.Categories[bic];
                        _categories.Add(new ElementIdAndName(selectCategory.Id, selectCategory.Name));
                    }
                }
            }
        }
    }
}
