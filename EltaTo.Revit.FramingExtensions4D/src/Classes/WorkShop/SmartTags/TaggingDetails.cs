/*
 * Holds the tag settings for one view type of a tagging rule and keeps a WPF view of them current.
 * Properties marked [XmlIgnore] are worked out at run time, and the others are stored as XML.
 * Reading TaggingTemplate while something listens to PropertyChanged registers
 * RevokeIsTagOrientationVisible as the shared GuidAndName.DoOnChangedGUID callback. That callback
 * re-raises the derived properties and publishes two tagging events, so SetEventAggregator must be
 * called before it fires. IsTagOrientationEnabled inspects the chosen tag type in
 * GLOBAL_SETTINGS.DocumentStatic and may force TagOrientation, whose setter in turn migrates an
 * old overlap setting.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Ac.Mui;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Repository;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using CsvHelper.Configuration.Attributes;
using Prism.Events;
using System.Xml.Serialization;
using EltaTo.Wpf.Extensions;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    [Serializable]
    public class TaggingDetails: INotifyPropertyChanged
    {
        [XmlIgnore]
        private IEventAggregator _eventAggregator;
        /// <summary>
        /// Not stored, so every instance, including a deserialized one, starts enabled.
        /// </summary>
        [XmlIgnore]
        public bool IsEnabled { get; set; } = true;
        /// <summary>
        /// Starts from the static localized default; static fields are set before any instance
        /// exists, so _defaultTagTypeTitle already has its value here even though it is declared
        /// later.
        /// </summary>
        private string _tagTypeTitle = _defaultTagTypeTitle;


        /// <summary>
        /// Creates both nested settings objects, so PreferredPosition is available to
        /// SetupAvoidTagOverlapForOldConfigs unless a caller replaces it with null.
        /// </summary>
        public TaggingDetails()
        {
            PreferredPosition = new PreferredPosition();
            LeaderConfig = new LeaderConfig();
        }
        /// <summary>
        /// Must be called before RevokeIsTagOrientationVisible runs, because that method publishes
        /// through this aggregator without a null check.
        /// </summary>
        public void SetEventAggregator(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// The finalizer clears the shared callback no matter which instance registered it.
        /// </summary>
        ~TaggingDetails()
        {
            // SmartTag OrientationManipulation
            GuidAndName.DoOnChangedGUID = null;
        }

        /// <summary>
        /// Invoked through GuidAndName.DoOnChangedGUID. Raising the two derived properties makes
        /// bound views read them again, which re-runs the IsTagOrientationEnabled checks; both
        /// tagging events are then published.
        /// </summary>
        private void RevokeIsTagOrientationVisible()
        {
            OnPropertyChanged(nameof(CustomTabHeaderColor));
            OnPropertyChanged(nameof(IsTagOrientationEnabled));
            _eventAggregator.GetEvent<TaggingNodeSettingChanged>().Publish();
            _eventAggregator.GetEvent<TaggingTab123SettingChanged>().Publish();
        }

        [XmlIgnore]
        public IEventAggregator EventAggregator
        {
            get { return _eventAggregator; }
        }

        public string Name { get; set; }
        public ElementViewType ViewType { get; set; }
        public PreferredPosition PreferredPosition { get; set; }

        [XmlIgnore]
        public bool TagMultiRebarAnnotation { get; set; } = false;

        /// <summary>
        /// Null until assigned; unlike PreferredPosition, the constructor does not create it.
        /// </summary>
        private PreferredPosition _preferredPosition2nd = null;
        public PreferredPosition PreferredPosition2nd
        {
            get { return _preferredPosition2nd; }
            set
            {
                _preferredPosition2nd = value;  
            }
        }

        private void SetupPreferredPositionAnnotationType()
        {
            PreferredPosition.PreferredPositionTitle = Localization.GetString("PreferredDimensionPosition", "preferred dimension position");

            _preferredPosition2nd = PreferredPosition2nd ?? new PreferredPosition()
            {
                PreferredPositionTitle = Localization.GetString("PreferredTagPosition", "preferred tag position")
            };
            _preferredPosition2nd.PreferredPosition2ndVisibility = System.Windows.Visibility.Visible;
            _preferredPosition2nd.TagginRulePositionHorizontalValues = PreferredPosition.TagginRulePositionHorizontalValues.Where(x => x.Key != TagginRulePositionHorizontal.PositionByHost).ToDictionary(x => x.Key, x=>x.Value);
            _preferredPosition2nd.TagginRulePositionVerticalValues = PreferredPosition.TagginRulePositionVerticalValues.Where(x => x.Key != TagginRulePositionVertical.PositionByHost).ToDictionary(x => x.Key, x => x.Value);

            TagTypeTitle = Localization.GetString("stagsAnnotationType", "annotation type");

            if (ViewType == ElementViewType.Elevation) 
                PreferredPosition.VerticalPropertiesVisibility = System.Windows.Visibility.Collapsed;

            if (ViewType == ElementViewType.Plan) 
                PreferredPosition.HorizontalPropertiesVisibility = System.Windows.Visibility.Collapsed;
        }
        
        private TaggingConfigItem _taggingTemplate;

        /// <summary>
        /// Created on first read, so the getter never returns null.
        /// </summary>
        public TaggingConfigItem TaggingTemplate
        {
            get
            {
                //get Tag name

                if (_taggingTemplate == null)
                {
                    _taggingTemplate = new TaggingConfigItem();
                }
                else if (_taggingTemplate != null)
                {
                    // A GUID of "-1" counts as no custom template (see CustomTabHeaderColor).
                    // Otherwise the cached Name is refreshed from AllTemplates so it follows the
                    // template list, and it is left unchanged when no template matches.
                    if (_taggingTemplate.TaggingGUID.GUID != null && (_taggingTemplate.TaggingGUID.GUID != "-1") && _taggingTemplate.AllTemplates != null && _taggingTemplate.AllTemplates.Count > 0)
                    {
                        var nameTag = _taggingTemplate.AllTemplates.FirstOrDefault(x => x.GUID == _taggingTemplate.TaggingGUID.GUID);

                        if (nameTag != null)
                            _taggingTemplate.TaggingGUID.Name = nameTag.Name;
                    }
                }

                // Registers the callback only while something listens for changes. The callback is
                // a single shared slot, so only the last instance read this way gets notified.
                if (PropertyChanged != null)
                    GuidAndName.DoOnChangedGUID = RevokeIsTagOrientationVisible;


                return _taggingTemplate;

            }
            // Assigning a template does not raise PropertyChanged.
            set { _taggingTemplate = value; }
        }

        [XmlIgnore]
        public CustomTabControlHeaderColor CustomTabHeaderColor
        {
            // Custom whenever a template other than "-1" is chosen.
            get
            {
                return
                    TaggingTemplate.TaggingGUID.GUID != "-1"
                        ? CustomTabControlHeaderColor.Custom
                        : CustomTabControlHeaderColor.Default;
            }
            // The setter ignores the value and only raises a change notification, so assigning to
            // it works as a refresh request.
            set { OnPropertyChanged(nameof(CustomTabHeaderColor)); }
        }

        [XmlIgnore]
        public Visibility TagOrientationVisibility { get; set; }

        [XmlIgnore]
        public bool IsTagOrientationEnabled
        {
            // Reading this property has side effects: it resets TagOrientationVisibility to
            // Visible, may hide it again, and may overwrite TagOrientation.
            get
            {
                TagOrientationVisibility = Visibility.Visible;
                OnPropertyChanged(nameof(TagOrientationVisibility));
                bool rulesFound = false;
                string elementId = TaggingTemplate.TaggingGUID.GUID;
                // TaggingGUID.GUID is passed to Document.GetElement as a string, that is, as the
                // element's unique id; when nothing is found, rulesFound stays false and the
                // result is true.
                var element = GLOBAL_SETTINGS.DocumentStatic.GetElement(elementId);
                if (element != null)
                {
                    ElementId multiRebarTagTypeId = null;
                    // For a multi-reference annotation type, the check moves on to the tag type it
                    // uses.
                    if (element is MultiReferenceAnnotationType multiReferenceAnnotationType)
                    {
                        multiRebarTagTypeId = multiReferenceAnnotationType.TagTypeId; //show options for ordering individual rebars
                        element = GLOBAL_SETTINGS.DocumentStatic.GetElement(multiRebarTagTypeId);
                    }

                    if (element is FamilySymbol fs)
                    {
                        foreach (Autodesk.Revit.DB.Parameter p in fs.Family.Parameters)
                        {
                            // Looks for the family parameter with built-in id -1012807 set to 1;
                            // the first match ends the scan.
                            if ((long)((InternalDefinition)p.Definition).BuiltInParameter == -1012807L
                                && p.AsInteger() == 1)
                            {
                                rulesFound = true;
                                // A match on a multi-reference type hides the orientation choice
                                // and returns without forcing an orientation.
                                if (multiRebarTagTypeId != null)
                                {
                                    //hide Tag orientation for rebar tags
                                    TagOrientationVisibility = Visibility.Collapsed;
                                    OnPropertyChanged(nameof(TagOrientationVisibility));

                                    return false;
                                }

                                break;
                            }
                        }
                    }
                }

                // Without a match, the user may choose the orientation.
                if (!rulesFound)
                    return true;

                // Otherwise the view type fixes the orientation: plan gives Vertical, and
                // elevation and every other view give Horizontal. For example, a matching family
                // in a section view sets Horizontal, and the property returns false.
                switch (ViewType)
                {
                    case ElementViewType.Plan:
                        TagOrientation = TagOrientation.Vertical;    
                        break;    
                    case ElementViewType.Elevation:
                        TagOrientation = TagOrientation.Horizontal;  
                        break;    
                    default:
                        TagOrientation = TagOrientation.Horizontal;
                        break;
                }

                OnPropertyChanged(nameof(TagOrientation));
                return false;
            }
        }

        [XmlIgnore]
        public string TagTypeTitle
        {
            get => _tagTypeTitle;
            set
            {
                _tagTypeTitle = value;
                OnPropertyChanged(nameof(TagTypeTitle));
            }
        }

        private static string _defaultTagTypeTitle = Localization.GetString("stagsTagType", "stagsTagType");
        /// <summary>
        /// Setting the orientation also migrates an old overlap setting, so both a value set during
        /// deserialization and one forced by IsTagOrientationEnabled trigger it.
        /// </summary>
        public TagOrientation TagOrientation
        {
            get
            {
                return _tagOrientation;
            }
            set
            {
                _tagOrientation = value;
                SetupAvoidTagOverlapForOldConfigs(value);
            }
        }

        /// <summary>
        /// Converts the legacy AvoidTagOverlap flag only while TagginRuleAvoidTagOverlap is still
        /// Nothing. With AvoidTagOverlap true and orientation Vertical it becomes Vertically; with
        /// any other orientation it becomes Horizontally. Once it is set, later orientation changes
        /// leave it alone.
        /// </summary>
        private void SetupAvoidTagOverlapForOldConfigs(TagOrientation value)
        {
            //if configuration coming from old version have AvoidTagOverlap used, we want to upsize these settings to ignore new mode
            if (PreferredPosition.TagginRuleAvoidTagOverlap == TagginRuleAvoidTagOverlap.Nothing 
                && PreferredPosition.AvoidTagOverlap)
            {
                PreferredPosition.TagginRuleAvoidTagOverlap =
                    value == TagOrientation.Vertical
                        ? TagginRuleAvoidTagOverlap.Vertically
                        : TagginRuleAvoidTagOverlap.Horizontally;
            }
        }

        private TagOrientation _tagOrientation;
        public LeaderConfig LeaderConfig { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public so that other code can raise notifications for this object; it does nothing when
        /// there are no subscribers.
        /// </summary>
        public void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
