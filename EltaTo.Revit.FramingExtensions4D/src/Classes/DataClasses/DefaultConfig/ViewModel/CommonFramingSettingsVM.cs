/*
 * A view model that turns one CommonFramingSettings object into an editable list of
 * RuleParameterExtended rows, and writes edited rows back into that object. CreateRuleParameters
 * builds the list, stores the Revit document and hooks PropertyChangedMy to the list, so it has to
 * run before UpdateFromRuleParameters, PropertyChangedMy or SetForAll can use them. Rows for the
 * main (vertical) type are named with _base.GroupName as prefix. Rows for horizontal plates come
 * from the nested horizontalTypeVM and use GROUP_CONST.GROUP_HORIZONTAL_COMMON_TYPE as prefix.
 * SetForAll and CopyValuesSetChanged push these common values into another group's row collection,
 * including custom-connection rows in that collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.ElementExtentions.StorageClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.ImagePreview;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Revit.UnitUtilities;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Ac.Mui;
using EltaTo.CollectionExtensions;
using EltaTo.Wpf.Extensions.EventsHandlers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// Acts both as the VM for the vertical type (through the base class) and as the owner of the
    /// horizontal-plate VM. Both VMs write into one shared row collection.
    /// </summary>
    public class CommonFramingSettingsVM : CommonTypeInfoBaseVM, IRuleParameterExtendedProvider, INotifyPropertyChanged

    {
        /// <summary>
        /// The settings object being edited. UpdateFromRuleParameters writes the flags and the
        /// configuration type back into it.
        /// </summary>
        private CommonFramingSettings _base;
        /// <summary>
        /// Second VM over _base.HorizontalPlatesTypeInfo. Its rows go into the same _ruleParameters
        /// list, told apart by the GROUP_HORIZONTAL_COMMON_TYPE prefix.
        /// </summary>
        public readonly CommonTypeInfoBaseVM horizontalTypeVM;
               

        /// <summary>
        /// Fixed tag with an empty setter, so any value assigned to it is dropped.
        /// </summary>
        [XmlIgnore]
        public string TAG { get => "CommonSettings"; set { } }

        /// <summary>
        /// Extra listener that PropertyChangedMy calls after the base handling of each row change.
        /// </summary>
        [XmlIgnore] public PropertyChangedEventHandler PropertyChangedHandler;

        public CommonFramingSettings Base { get => _base; set => _base = value; }

        /// <summary>
        /// Null until CreateRuleParameters fills it. Every other method here reads rows from it by
        /// name.
        /// </summary>
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get => _ruleParameters; set => _ruleParameters = value; }

        private bool                _isVisible = true;

        /// <summary>
        /// Set in CreateRuleParameters and later passed to the base change handling and to unit
        /// conversions in SetForAll.
        /// </summary>
        private Document _doc;
        
        /// <summary>
        /// Starts as StudType.INVALID until someone assigns it.
        /// </summary>
        private StudType _studsType=StudType.INVALID;
        
        public string DisplayName { get; set; }

        /// <summary>
        /// Returns the localized caption, falling back to "Configuration Settings"; the setter
        /// ignores values.
        /// </summary>
        public string GroupName
        {
            get => Localization.GetString("globalCaptionConfigurationSettings", "Configuration Settings");
            set { }
        }

        [XmlIgnore]
        public bool IsVisible { get => _isVisible; set => _isVisible = value; }

        [XmlIgnore]
        public StudType StudsType { get => _studsType; set => _studsType = value; }

        /// <summary>
        /// Both VMs are built over the same settings object, filter and configuration type. The
        /// horizontal one is given only the horizontal-plate part of that object.
        /// </summary>
        public CommonFramingSettingsVM(CommonFramingSettings commonFramingSettings,
           
            TypesFilter                            typesFilter, ConfigurationType ct)
            : base(commonFramingSettings,  typesFilter, ct)
        {
            _base         = commonFramingSettings;
            horizontalTypeVM = new CommonTypeInfoBaseVM(commonFramingSettings.HorizontalPlatesTypeInfo,  typesFilter, ct);
        }

        /// <summary>
        /// Builds the row list in a fixed order, fills it, then inserts extra rows near the top.
        /// When done, the order starts with the preview icon (if any), then the configuration type,
        /// then the stud flag, then the remaining rows; the depth-by-core row is moved to the end
        /// before the last few additions.
        /// </summary>
        public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            _doc                    = doc;
            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            // With weak events on, the list's handler is a weak wrapper around PropertyChangedMy.
            // The lambda gives the wrapper the way to detach itself from
            // _ruleParameters.PropertyChanged.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                _ruleParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(
                    PropertyChangedMy, h => _ruleParameters.PropertyChanged -= h));
            }
            else
            {
                _ruleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
            }

            // Hidden row that carries the configuration type. It is read back by name at the end
            // of this method and in UpdateFromRuleParameters.
            var ruleConfigurationType = new RuleParameterExtended();
            ruleConfigurationType.IsVisible = false;
            ruleConfigurationType.Name      = "ruleConfigurationType";
            ruleConfigurationType.Caption   = "Configuration Type";
            // One choice per ConfigurationType member, keyed by its enum name and described by its
            // localized text.
            foreach (ConfigurationType configurationType in Enum.GetValues(typeof(ConfigurationType)))
            {
                ruleConfigurationType.AddKeyValue(Enum.GetName(typeof(ConfigurationType), configurationType), GetDescription(configurationType), configurationType.ToString());

            }

            // Sorts the choices by their Value field before the row is shown.
            ruleConfigurationType.KeyValues = ruleConfigurationType.KeyValues.OrderBy(x => x.Value).ToList();
            // Holds the enum name of the current type. That is exactly what Enum.Parse expects
            // when the value is read back.
            ruleConfigurationType.ValueString = Enum.GetName(typeof(ConfigurationType), _base.ConfigType);
                
            ruleConfigurationType.SetDataType(typeof(string));

            _ruleParameters.Add(ruleConfigurationType);
            // Lets the base VM add the vertical type's rows under the _base.GroupName prefix. The
            // horizontal call below passes GROUP_HORIZONTAL_COMMON_TYPE here instead of null.
            CreateRuleParameters(_ruleParameters, doc, lengthFormat, beamCache, GLOBAL_STATE.GetFamilyFilter(doc, ct, false, false), true, false,GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct,false),null, true, false, false, true, false);
            // Gives the main beam-type row its vertical caption. If the row does not exist, First
            // throws and the empty catch leaves the list unchanged.
            try
            {
                var newVal                                                                                                            = FramingLocalizationUtils.GetString("globalCaptionMainTypeVertical");
                _ruleParameters.First(x => x.Name                                                                                          == _base.GroupName + GROUP_CONST.RULE_BEAM_TYPE).Caption = newVal;
            }
            catch
            {
                // ignored
            }

            try
            {
                _ruleParameters.First(x => x.Name == _base.GroupName + GROUP_CONST.RULE_BEAM_TYPE).ValueString
                    = _ruleParameters.First(x => x.Name == _base.GroupName + GROUP_CONST.RULE_BEAM_TYPE).ValueString;
                    
            }
            catch
            {
                // ignored
            }

            // Added before the horizontal rows, so this flag sits just ahead of them in the list.
            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("UseForAllFramingElementsPlate",
                Localization.GetString("globalCaptionUseForAllFramingElementsPlate"), _base.UseForAllFramingElementsPlate, true));

            // Adds the horizontal-plate rows into the same list, each named
            // GROUP_HORIZONTAL_COMMON_TYPE plus the rule name.
            horizontalTypeVM.CreateRuleParameters(_ruleParameters, doc, lengthFormat, beamCache, GLOBAL_STATE.GetFamilyFilter(doc, ct, false, false), true, false, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, false),GROUP_CONST.GROUP_HORIZONTAL_COMMON_TYPE, true, false, false, true, false);

            // Renames the horizontal beam-type row's caption in the same way as the vertical one
            // above.
            try
            {
                var newVal                                                                                                            = FramingLocalizationUtils.GetString("globalCaptionMainTypeHorizontal");
                _ruleParameters.First(x => x.Name                                                                                          == GROUP_CONST.GROUP_HORIZONTAL_COMMON_TYPE +  GROUP_CONST.RULE_BEAM_TYPE).Caption = newVal;
            }
            catch
            {
                // ignored
            }
            try
            {
                _ruleParameters.First(x => x.Name == GROUP_CONST.GROUP_HORIZONTAL_COMMON_TYPE + GROUP_CONST.RULE_BEAM_TYPE).ValueString
                    = _ruleParameters.First(x => x.Name == GROUP_CONST.GROUP_HORIZONTAL_COMMON_TYPE + GROUP_CONST.RULE_BEAM_TYPE).ValueString;
                    
            }
            catch
            {
                // ignored
            }

            // Removing and re-adding the depth-by-core row moves it to the end of the list at this
            // point. If it is missing, nothing moves.
            try
            {
                var core = _ruleParameters.First(x => x.Name == _base.GroupName + GROUP_CONST.RULE_DEPTH_BY_CORE);
                _ruleParameters.Remove(core);
                _ruleParameters.Add(core);
            }
            catch
            {
                
            }
            
            // Index 1 puts the stud flag right after the first row, which is the
            // configuration-type row added at the start.
            _ruleParameters.Insert(1, RuleParameterExtended.CreateBooleanParameter("UseForAllFramingElementsStud",
                Localization.GetString("globalCaptionUseForAllFramingElementsStud"),  _base.UseForAllFramingElementsStud, true));

            var useHorizontalFaceForGenericSiding = new RuleParameterExtended();
            // This row is shown only when ZALTEZA_BUILD is set, but it is always created and read
            // back.
            useHorizontalFaceForGenericSiding.IsVisible = GLOBAL_SETTINGS.ZALTEZA_BUILD;
            // UpdateFromRuleParameters finds this row by this exact name.
            useHorizontalFaceForGenericSiding.Name      = "horizontalFaceGenericModel_Rule";
            useHorizontalFaceForGenericSiding.Caption   = "GenericModel Siding on Horizontal Face";
            // Convert.ToString gives "True" or "False", which is the text stored for a bool row.
            useHorizontalFaceForGenericSiding.ValueString =  Convert.ToString(_base.UseHorizontalFaceForGenericSiding);
            useHorizontalFaceForGenericSiding.SetDataType(typeof(bool));
            _ruleParameters.Add(useHorizontalFaceForGenericSiding);

            // Reads back the row added at the top. Its value is an enum name, so the parse
            // succeeds unless the row's text was changed in between.
            var ruleConfigurationPreview = _ruleParameters.FirstOrDefault(x => x.Name == "ruleConfigurationType");
            var configType = (ConfigurationType) Enum.Parse(typeof(ConfigurationType), ruleConfigurationPreview.GetValueString());

            // Custom configurations get no preview image row.
            if(configType!=ConfigurationType.Custom)
            {
                var ruleConfType = new RuleParameterExtended();
                ruleConfType.Name      = "FramingIcon";
                ruleConfType.Caption   = "FramingIcon";
                ruleConfType.IsVisible = true;
                    

                    
                // The image key is the enum name plus a suffix. A value named Foo, for example,
                // gives "Foo_CommonSettings".
                var imageBase = $"{configType.ToString()}_CommonSettings";


                ruleConfType.ValueObject = new PreviewImageVm(imageBase);
                    
                // Inserted at index 0, so the icon sits above the configuration-type row and
                // pushes every other row down by one.
                _ruleParameters.Insert(0, ruleConfType);

            }


            CreateTypePreviewRuleParameter(_ruleParameters, doc, ct);
        }

        /// <summary>
        /// A new LocalizedEnum is built on each call, once per enum member while the choices are
        /// filled.
        /// </summary>
        private string GetDescription(ConfigurationType confType)
        {
            var locEnum = new LocalizedEnum(typeof(ConfigurationType));
            return locEnum.GetMultilanguageString(confType);
        }

        /// <summary>
        /// Reads edited rows back into _base: the vertical type through the base class first, then
        /// the horizontal type, then the flags and the configuration type. Each step that fails is
        /// skipped, so earlier results stay in place.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            UpdateFromRuleParameters(_ruleParameters, doc);
            
            try
            {
                horizontalTypeVM.UpdateFromRuleParameters(_ruleParameters, doc, false, GROUP_CONST.GROUP_HORIZONTAL_COMMON_TYPE);
            }
            catch
            {
                // ignored
            }
            

            // Each flag is read from its row by name, with the stored value passed in alongside.
            _base.UseForAllFramingElementsPlate = _ruleParameters.UpdateBoolean("UseForAllFramingElementsPlate",
                _base.UseForAllFramingElementsPlate);


            _base.UseForAllFramingElementsStud= _ruleParameters.UpdateBoolean("UseForAllFramingElementsStud",
                _base.UseForAllFramingElementsStud);
            
            try
            {
                // If the row cannot be found or read, the setting keeps its previous value.
                _base.UseHorizontalFaceForGenericSiding= _ruleParameters.FindParameter("horizontalFaceGenericModel_Rule").GetValueBoolean();
            }
            catch
            {
                // ignored
            }

            try
            {
                // The assignment runs only if the parse succeeds, so an unknown name leaves
                // ConfigType unchanged.
                _base.ConfigType = (ConfigurationType)Enum.Parse(typeof(ConfigurationType), _ruleParameters.FindParameter("ruleConfigurationType").GetValueString());
            }
            catch
            {
                // ignored
            }
            
            
            

        }
        /// <summary>
        /// Handler for row changes in _ruleParameters. Changes whose sender is not a
        /// RuleParameterExtended are dropped.
        /// </summary>
        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            var rp = sender as RuleParameterExtended;
            if (rp == null)
                return;

            // Calls the base class's PropertyChanged method, not the event declared below. It
            // handles the change against the whole list and the stored document.
            base.PropertyChanged(rp,_doc, RuleParameters);

            if (PropertyChangedHandler != null)
            {
                PropertyChangedHandler(sender, e);
            }

            try
            {
                // Only the horizontal beam-type row is also passed to the horizontal VM's
                // handling, under its group prefix.
                if (rp.Name == GROUP_CONST.GROUP_HORIZONTAL_COMMON_TYPE + GROUP_CONST.RULE_BEAM_TYPE)
                {
                    horizontalTypeVM.PropertyChanged(rp, _doc, RuleParameters, GROUP_CONST.GROUP_HORIZONTAL_COMMON_TYPE);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Copies the common values from this VM's rows into the rows of another group, named group
        /// plus the rule name. When setValue is false, nothing is copied and only read-only states
        /// are set. With onlyDepthByCore, just the depth-by-core value and its custom-connection
        /// overrides are handled, and no read-only state changes.
        /// </summary>
        public void SetForAll(bool isHorizontal,   ObservableCollectionEx<RuleParameterExtended> ruleParameters, string group, bool setValue, bool onlyDepthByCore=false)
        {
            try
            {
                // options is true in this method, so depth-by-core is copied only onto a target
                // that is currently false.
                bool options = true;
                // Depth-by-core is always taken from the vertical group, even when isHorizontal is
                // set.
                var  rpSource   = RuleParameters.FindParameter(_base.GroupName + GROUP_CONST.RULE_DEPTH_BY_CORE);

                if (!onlyDepthByCore)
                {
                    var groupName = _base.GroupName;
                    // Beam type, width and depth are read from the horizontal rows when
                    // isHorizontal is set. Depth-by-core and material still come from the vertical
                    // group.
                    if (isHorizontal) groupName = GROUP_CONST.GROUP_HORIZONTAL_COMMON_TYPE;
                    var readOnly = false;

                    try
                    {
                        // The matching "use for all" flag decides the read-only state. Example:
                        // with isHorizontal set and the plate flag True, the target's rows are
                        // locked; if the row cannot be read, readOnly stays false.
                        if (isHorizontal)
                        {
                            readOnly = _ruleParameters.UpdateBoolean("UseForAllFramingElementsPlate",
                               readOnly);
                        }
                        else
                        {
                            readOnly = _ruleParameters.UpdateBoolean("UseForAllFramingElementsStud",
                                readOnly);
                        }
                           


                    }
                    catch
                    {
                        // ignored
                    }

                    try
                    {
                        var depthByCoreGroup = ruleParameters.FindParameter(group + GROUP_CONST.RULE_DEPTH_BY_CORE);

                        if (depthByCoreGroup != null)
                        {
                            if (setValue && rpSource != null)
                            {
                                if (options)
                                {
                                    // Only a false target is overwritten. A target that is already
                                    // true stays true whatever the source says.
                                    if (!depthByCoreGroup.GetValueBoolean()) depthByCoreGroup.ValueString = rpSource.ValueString;
                                }
                                else
                                {
                                    depthByCoreGroup.ValueString = rpSource.ValueString;
                                }
                            }

                            depthByCoreGroup.ReadOnly = readOnly;
                        }

                        if (setValue)
                        {
                            SetTypeForCustomConnection(ruleParameters, "ruleDepthByCore", rpSource);
                            
                        }
                        
                        // Custom-connection rows in the target get the same read-only state as the
                        // group's own rows.
                        SetReadOnlyForCustomConnection(ruleParameters, readOnly);
                    }
                    catch
                    {
                        // ignored
                    }

                    try
                    {
                        if (setValue)
                        {
                            var rpSourceMat = RuleParameters.FindParameter(_base.GroupName + GROUP_CONST.RULE_MATERIAL);
                            if (rpSourceMat != null)
                                ruleParameters.SetValueStringForParameter(group + GROUP_CONST.RULE_MATERIAL, rpSourceMat.ValueString);
                        }

                        // With LOCK_MATERIAL on, the material row's read-only state is left as it
                        // is.
                        if (!GLOBAL_SETTINGS.LOCK_MATERIAL)
                        {
                            ruleParameters.SetReadOnlyForParameter(group + GROUP_CONST.RULE_MATERIAL, readOnly);
                        }
                    }
                    catch
                    {
                        // ignored
                    }





                    try
                    {
                        try
                        {
                            if (setValue)
                            {
                                var rpSourceBeamType = RuleParameters.FindParameter(groupName + GROUP_CONST.RULE_BEAM_TYPE);

                                if (rpSourceBeamType != null)
                                {
                                    ruleParameters.SetValueStringForParameter(group + GROUP_CONST.RULE_BEAM_TYPE, rpSourceBeamType.ValueString);
                                    // After the beam type is copied, each row that has a Revit
                                    // combo box re-selects its own ValueString, so the shown
                                    // selection matches the new value.
                                    ruleParameters.ForEachExt(x =>
                                    {
                                        if (x.ComboBoxRevitVMDataContext != null)
                                            x.ComboBoxRevitVMDataContext.SetSelectedItem(x.ValueString);
                                    });
                                }

                                SetTypeForCustomConnection(ruleParameters, "ruleBeamType", rpSourceBeamType);
                            }

                            ruleParameters.SetReadOnlyForParameter(group + GROUP_CONST.RULE_BEAM_TYPE, readOnly);
                            SetReadOnlyForCustomConnection(ruleParameters,readOnly);
                        }
                        catch
                        {
                            // ignored
                        }

                        try
                        {
                            if (setValue)
                            {
                                var rpSource2 = RuleParameters.FindParameter(groupName + GROUP_CONST.RULE_BEAM_TYPE);
                                if (rpSource2 != null)
                                {
                                    // Also copies the type to every row whose name starts with
                                    // group plus RULE_BEAM_TYPE. That includes the exact row set
                                    // above and any rows that extend that name.
                                    var ruleFoundPriority = ruleParameters.FindParameterStartingWith(group + GROUP_CONST.RULE_BEAM_TYPE);

                                    foreach (var rp in ruleFoundPriority)
                                    {
                                        rp.ValueString = rpSource2.ValueString;
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                    catch
                    {
                        // ignored
                    }

                    try
                    {
                        // The RULE_WIDTH row of the target gets the value of the source's
                        // RULE_WIDTH row.
                        var depth = ruleParameters.FindParameter(group + GROUP_CONST.RULE_WIDTH);
                        if (depth != null)
                        {
                            if (setValue)
                            {
                                var rpSourceDepth = RuleParameters.First(x => x.Name == groupName + GROUP_CONST.RULE_WIDTH);
                                if (rpSourceDepth != null)
                                {
                                    // Falls back to the Length spec unless the target row has a
                                    // valid unit of its own. The source value is written in the
                                    // target row's unit.
                                    var thisUnit                                 = SpecTypeId.Length;
                                    try
                                    {
                                        if (MyUnit.IsValidUnitType(depth.UnitType)) thisUnit = depth.UnitType;
                                    }
                                    catch
                                    {
                                        // ignored
                                    }
                                    depth.SetValueDouble(_doc, thisUnit, rpSourceDepth.ValueDouble, true);
                                }

                            }

                            depth.ReadOnly = readOnly;
                        }
                        
                        // Same copy for the RULE_DEPTH row.
                        var width = ruleParameters.FindParameter(group + GROUP_CONST.RULE_DEPTH);
                        if (width != null)
                        {
                            if (setValue)
                            {
                                var rpSourceWidth = RuleParameters.First(x => x.Name == groupName+ GROUP_CONST.RULE_DEPTH);
                                if (rpSourceWidth != null)
                                {
                                    var thisUnit                                 = SpecTypeId.Length;
                                    try
                                    {
                                        if (MyUnit.IsValidUnitType(width.UnitType)) thisUnit = width.UnitType;
                                    }
                                    catch
                                    {
                                        // ignored
                                    }
                                    width.SetValueDouble(_doc, thisUnit, rpSourceWidth.ValueDouble, true);
                                } 
                            }

                            width.ReadOnly = readOnly;

                            // This global setting forces the RULE_DEPTH row to read-only even when
                            // the "use for all" flag is off.
                            if (GLOBAL_SETTINGS.DEPTH_OF_BEAM_IS_ALWAYS_READONLY)
                            {
                                width.ReadOnly = true;
                            }
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    try
                    {
                        // With no source depth-by-core row, this branch does nothing.
                        if (rpSource != null)
                        {
                            {

                                var depthByCoreGroup = ruleParameters.FindParameter(group + GROUP_CONST.RULE_DEPTH_BY_CORE);
                                if (depthByCoreGroup != null)
                                {
                                    if (setValue)
                                    {

                                        if (options)
                                        {
                                            if (!depthByCoreGroup.GetValueBoolean())
                                                depthByCoreGroup.ValueString = rpSource.ValueString;
                                        }
                                        else
                                        {
                                            depthByCoreGroup.ValueString = rpSource.ValueString;
                                        }
                                    }
                                }

                                if (setValue)
                                {
                                    if (options)
                                    {
                                        SetTypeForCustomConnection(ruleParameters, "ruleDepthByCore", rpSource);
                                    }
                                }
                            }

                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Pushes a source value into every custom-connection row in the list. The name decides
        /// what is pushed: depth-by-core when it contains "ruleDepthByCore", the type text when it
        /// contains RULE_BEAM_TYPE, or both. Rows whose value object is not a CustomConnectionBase
        /// are skipped.
        /// </summary>
        private static void SetTypeForCustomConnection(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string name, RuleParameterExtended rpSource)
        {
            try
            {
                if (name.Contains(GROUP_CONST.RULE_BEAM_TYPE) || name.Contains("ruleDepthByCore"))
                {

                    foreach (var rp in ruleParameters.FindParameterStartingWith(GROUP_CONST.CUSTOM_JOIN_RULE_PARAMETER))
                    {
                        if (rp?.ValueObject is CustomConnectionBase cb)
                        {

                            if (name.Contains("ruleDepthByCore"))
                            {
                                bool depthByCore = rpSource.GetValueBoolean();
                                TypesOverrideUtils.OverrideDepthByCore(cb, depthByCore);
                            }

                            if (name.Contains(GROUP_CONST.RULE_BEAM_TYPE))
                            {
                                var valStr = rpSource.ValueString;
                                TypesOverrideUtils.OverrideType(cb, valStr);
                            }
                        }
                    }

                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Applies one read-only state to every row whose name starts with the custom-join prefix.
        /// The value passed is null for rows that do not hold a CustomConnectionBase.
        /// </summary>
        private static void SetReadOnlyForCustomConnection(ObservableCollectionEx<RuleParameterExtended> ruleParameters, bool readOnly)
        {
            try
            {
                foreach (var rp in ruleParameters.FindParameterStartingWith(GROUP_CONST.CUSTOM_JOIN_RULE_PARAMETER))
                {
                    TypesOverrideUtils.SetReadOnlyForOverriden(rp?.ValueObject as CustomConnectionBase, readOnly);
                }
            }
            catch
            {
                // ignored
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies one named value from this VM into the target group's row, then to its
        /// custom-connection rows. Only beam-type names switch to the horizontal source when
        /// isHorizontal is set. For example, RULE_BEAM_TYPE reads
        /// GROUP_HORIZONTAL_COMMON_TYPE+RULE_BEAM_TYPE, while RULE_WIDTH still reads
        /// _base.GroupName+RULE_WIDTH.
        /// </summary>
        internal void CopyValuesSetChanged(bool isHorizontal, ObservableCollectionEx<RuleParameterExtended> vmParametersToCopyTo, string group, string name)
        {
            try
            {
                var groupName = _base.GroupName;
                if (isHorizontal && name.Contains(GROUP_CONST.RULE_BEAM_TYPE))
                    groupName = GROUP_CONST.GROUP_HORIZONTAL_COMMON_TYPE;
                var rpSource = RuleParameters.FindParameter(groupName + name);
                if (rpSource != null)
                {
                    var rpLoaded = vmParametersToCopyTo.FindParameter(group + name);
                    // A missing target row is skipped, but the custom-connection rows are still
                    // updated from the source.
                    if (rpLoaded != null) rpLoaded.ValueString = rpSource.ValueString;

                    SetTypeForCustomConnection(vmParametersToCopyTo, name, rpSource);
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
