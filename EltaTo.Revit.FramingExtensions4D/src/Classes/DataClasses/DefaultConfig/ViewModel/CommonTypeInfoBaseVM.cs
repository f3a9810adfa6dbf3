using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.ElementExtentions.StorageClasses;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// Edits the member type of a CommonTypeInfoBase as rule parameters of one group: material,
    /// type, width, depth, depth taken from the wall core, and the rotate flags. Every rule is named
    /// with the group name as prefix, so several types can share one list.
    /// </summary>
    public class CommonTypeInfoBaseVM
    {
        private readonly CommonTypeInfoBase _typeInfo;
        protected readonly TypesFilter _typesFilter;
        private readonly ConfigurationType _ct;

        private string _group;
        private List<string> _familyFilter = new();
        private bool _strictFilter;
        private bool _brace;

        /// <summary>
        /// The types offered, as given to the last CreateRuleParameters.
        /// </summary>
        public BeamTypesCahce MaterialClassTypes { get; private set; }

        public CommonTypeInfoBaseVM(CommonTypeInfoBase typeInfo, TypesFilter typesFilter, ConfigurationType ct)
        {
            _typeInfo = typeInfo;
            _typesFilter = typesFilter;
            _ct = ct;
            _group = typeInfo?.GroupName;
        }

        /// <summary>
        /// Adds the type rules to ruleParameters under groupName (the type's own group name when
        /// null). Without a type to edit nothing is added.
        /// </summary>
        public void CreateRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, Document doc,
            string lengthFormat, BeamTypesCahce beamCache, List<string> familyFilter, bool brace, bool readOnly,
            bool strictFilter, string groupName = null, bool addMaterial = true, bool addWidth = true,
            bool addDepth = true, bool addDepthByCore = true, bool useRevitRounding = false)
        {
            _group = groupName ?? _typeInfo?.GroupName;
            _familyFilter = familyFilter ?? new List<string>();
            _strictFilter = strictFilter;
            _brace = brace;
            MaterialClassTypes = beamCache;
            if (_typeInfo == null)
            {
                return;
            }

            var material = (StructuralMaterialType)_typeInfo.MaterialClass;
            if (addMaterial)
            {
                var ruleMaterial = new RuleParameterExtended
                {
                    Name = _group + GROUP_CONST.RULE_MATERIAL,
                    Caption = Localization.GetString(GROUP_CONST.RULE_MATERIAL),
                    Group = _group,
                    ReadOnly = readOnly || GLOBAL_SETTINGS.LOCK_MATERIAL
                };
                ruleMaterial.SetDataType(typeof(string));
                DefaultSettingsUtilities.FillMaterialClass(ruleMaterial, beamCache, material);
                Enum.TryParse(ruleMaterial.ValueString, out material);
                ruleParameters.Add(ruleMaterial);
            }

            var ruleType = new RuleParameterExtended
            {
                Name = _group + GROUP_CONST.RULE_BEAM_TYPE,
                Caption = Localization.GetString(GROUP_CONST.RULE_BEAM_TYPE),
                Group = _group,
                ReadOnly = readOnly
            };
            ruleType.SetDataType(typeof(string));
            FillTypes(doc, ruleType, material);
            ruleParameters.Add(ruleType);

            if (addWidth)
            {
                ruleParameters.Add(RuleParameterExtended.CreateLength(doc, _group + GROUP_CONST.RULE_WIDTH,
                    Localization.GetString(GROUP_CONST.RULE_WIDTH), _typeInfo.Width, lengthFormat, useRevitRounding,
                    readOnly, _group));
            }

            if (addDepth)
            {
                ruleParameters.Add(RuleParameterExtended.CreateLength(doc, _group + GROUP_CONST.RULE_DEPTH,
                    Localization.GetString(GROUP_CONST.RULE_DEPTH), _typeInfo.Depth, lengthFormat, useRevitRounding,
                    readOnly || _typeInfo.UseCoreData, _group));
            }

            if (addDepthByCore)
            {
                ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter(_group + GROUP_CONST.RULE_DEPTH_BY_CORE,
                    Localization.GetString(GROUP_CONST.RULE_DEPTH_BY_CORE), _typeInfo.UseCoreData, true, _group,
                    readOnly));
            }
        }

        /// <summary>
        /// Offers the types of the material and keeps the chosen type when it is offered, else
        /// takes the first one.
        /// </summary>
        private void FillTypes(Document doc, RuleParameterExtended ruleType, StructuralMaterialType material)
        {
            if (MaterialClassTypes == null)
            {
                return;
            }

            DefaultSettingsUtilities.FillBeamTypes(doc, _typesFilter, MaterialClassTypes, material, ruleType,
                _familyFilter, _ct, _strictFilter, _brace);
            var offered = ruleType.KeyValues ?? new List<KeyValue>();
            if (offered.Any(x => x.Key == _typeInfo.TypeUID))
            {
                ruleType.ValueString = _typeInfo.TypeUID;
            }
            else if (offered.Count > 0)
            {
                ruleType.ValueString = offered.First().Key;
            }
        }

        /// <summary>
        /// Keeps the dependent rules of the group in step with an edited one: a new material offers
        /// its types, a new type shows its width and depth, and depth taken from the core locks the
        /// depth.
        /// </summary>
        public void PropertyChanged(RuleParameterExtended rp, Document doc,
            ObservableCollectionEx<RuleParameterExtended> ruleParameters, string group = null)
        {
            var g = group ?? _group;
            if (rp == null || ruleParameters == null || _typeInfo == null)
            {
                return;
            }

            if (rp.Name == g + GROUP_CONST.RULE_MATERIAL)
            {
                var ruleType = ruleParameters.FindParameter(g + GROUP_CONST.RULE_BEAM_TYPE);
                if (ruleType != null && Enum.TryParse(rp.GetValueString(), out StructuralMaterialType material))
                {
                    FillTypes(doc, ruleType, material);
                }
            }
            else if (rp.Name == g + GROUP_CONST.RULE_BEAM_TYPE)
            {
                var typeUid = rp.GetValueString();
                if (typeUid == null || MaterialClassTypes?.TypeUniqueIdToSymbolDataMap == null
                    || !MaterialClassTypes.TypeUniqueIdToSymbolDataMap.TryGetValue(typeUid, out var dimensions))
                {
                    return;
                }

                ruleParameters.FindParameter(g + GROUP_CONST.RULE_WIDTH)?.SetValueDoubleLength(doc, dimensions.B);
                ruleParameters.FindParameter(g + GROUP_CONST.RULE_DEPTH)?.SetValueDoubleLength(doc, dimensions.H);
            }
            else if (rp.Name == g + GROUP_CONST.RULE_DEPTH_BY_CORE)
            {
                ruleParameters.SetReadOnlyForParameter(g + GROUP_CONST.RULE_DEPTH, rp.GetValueBoolean());
            }
        }

        /// <summary>
        /// Reads the rules of the group back into the type. With writeRulesToGU the type rule then
        /// shows the type that was found in the project.
        /// </summary>
        public void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, Document doc,
            bool writeRulesToGU = false, string group = null)
        {
            var g = group ?? _group;
            if (_typeInfo == null || ruleParameters == null)
            {
                return;
            }

            var ruleMaterial = ruleParameters.FindParameter(g + GROUP_CONST.RULE_MATERIAL);
            if (ruleMaterial != null && Enum.TryParse(ruleMaterial.GetValueString(), out StructuralMaterialType material))
            {
                _typeInfo.MaterialClass = (int)material;
            }

            var ruleType = ruleParameters.FindParameter(g + GROUP_CONST.RULE_BEAM_TYPE);
            if (ruleType != null && !string.IsNullOrEmpty(ruleType.GetValueString()))
            {
                _typeInfo.TypeUID = ruleType.GetValueString();
                if (doc != null)
                {
                    _typeInfo.UpdateTypeInfo(doc);
                }

                if (writeRulesToGU)
                {
                    ruleType.ValueString = _typeInfo.TypeUID;
                }
            }

            _typeInfo.Width = ruleParameters.UpdateDoubleLength(g + GROUP_CONST.RULE_WIDTH, doc, _typeInfo.Width);
            _typeInfo.Depth = ruleParameters.UpdateDoubleLength(g + GROUP_CONST.RULE_DEPTH, doc, _typeInfo.Depth);
            _typeInfo.UseCoreData = ruleParameters.UpdateBoolean(g + GROUP_CONST.RULE_DEPTH_BY_CORE, _typeInfo.UseCoreData);
        }

        /// <summary>
        /// Width and depth must be positive numbers; null when the value is accepted.
        /// </summary>
        public string Validate(RuleParameterExtended rp)
        {
            if (rp == null || (rp.Name != _group + GROUP_CONST.RULE_WIDTH && rp.Name != _group + GROUP_CONST.RULE_DEPTH))
            {
                return null;
            }

            return rp.GetValueDouble(-1) > 0 ? null : Localization.GetString("messageEnterPossitiveNumericValue");
        }

        /// <summary>
        /// The rotate-by-90 flag of the group; locked for other than wood configurations when
        /// rotating is locked.
        /// </summary>
        public RuleParameterExtended CreateRotate90Parameter(ConfigurationType ct)
        {
            return RuleParameterExtended.CreateBooleanParameter(GROUP_CONST.RULE_ROTATE90,
                Localization.GetString("globalCaptionRotate90"), _typeInfo.Rotate90, true, _group,
                GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD && ct != ConfigurationType.Wood);
        }

        public RuleParameterExtended CreateRotate180Parameter()
        {
            return RuleParameterExtended.CreateBooleanParameter(GROUP_CONST.RULE_ROTATE180,
                Localization.GetString("globalCaptionRotate180"), _typeInfo.Rotate180, true, _group,
                GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD);
        }

        public RuleParameterExtended CreateExtendEndsParameter(string groupName, bool extendEndsEnabled)
        {
            return _typeInfo.CreateExtendEndsParameter(groupName, "", extendEndsEnabled);
        }

        /// <summary>
        /// Reads the rotate flags of the group back into the type.
        /// </summary>
        public void UpdateFromRotateRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters)
        {
            var rotate90 = ruleParameters?.FirstOrDefault(x => x.Name == GROUP_CONST.RULE_ROTATE90 && x.Group == _group);
            if (rotate90 != null)
            {
                _typeInfo.Rotate90 = rotate90.GetValueBoolean();
            }

            var rotate180 = ruleParameters?.FirstOrDefault(x => x.Name == GROUP_CONST.RULE_ROTATE180 && x.Group == _group);
            if (rotate180 != null)
            {
                _typeInfo.Rotate180 = rotate180.GetValueBoolean();
            }
        }

        /// <summary>
        /// Adds the preview picture of the chosen type, shown only when the type is in the project.
        /// </summary>
        public void CreateTypePreviewRuleParameter(ObservableCollectionEx<RuleParameterExtended> ruleParameters,
            Document doc, ConfigurationType ct)
        {
            var symbol = _typeInfo == null ? null : CollectorUtils.GetElement(doc, _typeInfo.TypeUID) as FamilySymbol;
            var rule = new RuleParameterExtended
            {
                Name = _group + GROUP_CONST.RULE_TYPE_PREVIEW,
                Group = _group,
                IsVisible = symbol != null,
                ValueObject = symbol?.GetPreviewImage(new System.Drawing.Size(128, 128))
            };
            ruleParameters.Add(rule);
        }
    }
}
