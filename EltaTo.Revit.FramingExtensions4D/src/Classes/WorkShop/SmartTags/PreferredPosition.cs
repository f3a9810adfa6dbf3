/*
 * Holds a tag rule's preferred placement: horizontal and vertical position choices, offsets and
 * overlap avoidance, which XmlSerializer can save. Alongside these are XmlIgnore members for the
 * settings UI, such as the document, a title, option dictionaries and visibilities. Changes the UI
 * must see are raised through OnPropertyChanged. The horizontal and vertical setters are coupled:
 * choosing PositionByHost on one axis can reset the other to Center, and the option dictionary of
 * the other axis can then narrow to its Center entry. The constructor sets Center, Center and None
 * through the setters and takes the document from GLOBAL_SETTINGS.DocumentStatic.
 */
using EltaTo.Revit.Extentions.Common.Enums;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml.Serialization;
using Ac;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    public class PreferredPosition : INotifyPropertyChanged
    {
        /// <summary>
        /// Документ настроек
        /// </summary>
        /// 
        [XmlIgnore]
        public Document CurrentProjectDocument { get; set; }

        private Visibility _preferredPosition2ndVisibility;

        /// <summary>
        /// Видимость основной группы настроек Preferred position
        /// </summary>
        [XmlIgnore]
        // Control Visibility For Text Note Settings
        public Visibility PreferredPosition2ndVisibility
        {
            get => Visibility.Collapsed;
            set
            {
                this._preferredPosition2ndVisibility = value;
                this.OnPropertyChanged(nameof(this.PreferredPosition2ndVisibility));
            }
        }

        /// <summary>
        /// Показ на экране заголовка для настроек Preferred position
        /// </summary>
        private static string _defaultPreferredPositionTitle = Ac.Mui.Localization.GetString("stagsPreferredPosition", "stagsPreferredPosition");
        /// <summary>
        /// Each instance starts with the shared default title, which is computed once for the type;
        /// ResetPreferredPositionTitle restores it through the setter, so bound UI is notified.
        /// </summary>
        private string preferredPositionTitle = _defaultPreferredPositionTitle;

        public void ResetPreferredPositionTitle()
        {
            this.PreferredPositionTitle = _defaultPreferredPositionTitle;
        }

        /// <summary>
        /// Заголовок для настроек Preferred position
        /// </summary>
        [XmlIgnore]
        public string PreferredPositionTitle
        {
            get => this.preferredPositionTitle;
            set
            {
                this.preferredPositionTitle = value;
                this.OnPropertyChanged("PreferredPositionTitle");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string name)
        {
            // Copying the handler to a local first means an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        private TagginRulePositionHorizontal _tagginRulePositionHorizontal;

        public TagginRulePositionHorizontal TagginRulePositionHorizontal
        {
            get => this._tagginRulePositionHorizontal;
            set
            {
                // Choosing PositionByHost horizontally resets the vertical choice to Center while
                // PreferredPosition2ndVisibility is not Visible; the field is written directly, so
                // the vertical setter's own coupling and notification do not run.
                if (value == TagginRulePositionHorizontal.PositionByHost 
                    && this.PreferredPosition2ndVisibility != Visibility.Visible)
                {
                    this._tagginRulePositionVertical = TagginRulePositionVertical.Center;
                    this.OnPropertyChanged(nameof(this.TagginRulePositionVertical));
                }

                this._tagginRulePositionHorizontal = value;
                // Only the vertical option list is announced, because its narrowing depends on
                // this value; no notification is raised for TagginRulePositionHorizontal itself.
                this.OnPropertyChanged(nameof(this.TagginRulePositionVerticalValues));
            }
        }

        private TagginRulePositionVertical _tagginRulePositionVertical;

        public TagginRulePositionVertical TagginRulePositionVertical
        {
            get => this._tagginRulePositionVertical;
            set
            {
                // Mirrors the horizontal setter: PositionByHost here resets horizontal to Center
                // under the same visibility condition, again bypassing the other setter.
                if (value == TagginRulePositionVertical.PositionByHost 
                    && this.PreferredPosition2ndVisibility != Visibility.Visible)
                {
                    this._tagginRulePositionHorizontal = TagginRulePositionHorizontal.Center;
                    this.OnPropertyChanged(nameof(this.TagginRulePositionHorizontal));
                }

                this._tagginRulePositionVertical = value;
                // Announces the horizontal option list, whose contents depend on this value.
                this.OnPropertyChanged(nameof(this.TagginRulePositionHorizontalValues));
            }
        }

        private TagginRuleAvoidTagOverlap _tagginRuleAvoidTagOverlap;

        public TagginRuleAvoidTagOverlap TagginRuleAvoidTagOverlap
        {
            get => this._tagginRuleAvoidTagOverlap;
            set
            {
                // AvoidTagOverlap is derived here: None gives false, and every other value gives
                // true.
                this.AvoidTagOverlap = true;
                if (value == TagginRuleAvoidTagOverlap.None)
                {
                    this.AvoidTagOverlap = false;
                }

                this._tagginRuleAvoidTagOverlap = value;
                this.OnPropertyChanged(nameof(this.TagginRuleAvoidTagOverlap));
            }
        }

        /// <summary>
        /// A new dictionary of every enum value, paired with its description from EnumHelper, is
        /// built on each read.
        /// </summary>
        [XmlIgnore] public Dictionary<TagginRuleAvoidTagOverlap, string> TagginRuleAvoidTagOverlapValues =>
            System.Enum.GetValues(typeof(TagginRuleAvoidTagOverlap)).Cast<TagginRuleAvoidTagOverlap>()
                    .ToDictionary(t => t, t => EnumHelper.GetLocalizationKeyDescription(t));

        public bool PositionByHost { get; set; } = false;

        private Dictionary<TagginRulePositionHorizontal, string> _tagginRulePositionHorizontalValues;
        [XmlIgnore]
        public Dictionary<TagginRulePositionHorizontal, string> TagginRulePositionHorizontalValues
        {
            get
            {
                // When vertical is PositionByHost and RebarPositionByHostVisibility is not
                // Visible, only the Center entry is offered as a new dictionary; otherwise the
                // assigned dictionary itself is returned. If none was assigned, the plain path
                // returns null and the filtered path throws.
                if (this.TagginRulePositionVertical == TagginRulePositionVertical.PositionByHost
                    && this.RebarPositionByHostVisibility != Visibility.Visible)
                {
                    return this._tagginRulePositionHorizontalValues
                            .Where(x => x.Key == TagginRulePositionHorizontal.Center)
                            .ToDictionary(p => p.Key, p => p.Value);
                }

                return this._tagginRulePositionHorizontalValues;
            }

            set => this._tagginRulePositionHorizontalValues = value;
        }

        private Dictionary<TagginRulePositionVertical, string> _tagginRulePositionVerticalValues;
        [XmlIgnore]
        public Dictionary<TagginRulePositionVertical, string> TagginRulePositionVerticalValues
        {
            get
            {
                // Same rule for the vertical options, keyed on the horizontal choice; e.g.
                // horizontal PositionByHost with the rebar option hidden leaves only vertical
                // Center.
                if (this.TagginRulePositionHorizontal == TagginRulePositionHorizontal.PositionByHost
                    && this.RebarPositionByHostVisibility != Visibility.Visible)
                {
                    return this._tagginRulePositionVerticalValues
                                .Where(x => x.Key == TagginRulePositionVertical.Center)
                                .ToDictionary(p => p.Key, p => p.Value);
                }

                return this._tagginRulePositionVerticalValues;
            }

            set => this._tagginRulePositionVerticalValues = value;
        }

        public double HorizontalOffset { get; set; }

        /// <summary>
        /// Starts Collapsed, which lets the option getters above narrow to Center; setting it to
        /// Visible keeps the full lists, and it raises no change notification.
        /// </summary>
        [XmlIgnore]
        // Control Visibility For Text Note Settings
        public Visibility RebarPositionByHostVisibility { get; set; } = Visibility.Collapsed;

        public double VerticalOffset { get; set; }

        [XmlIgnore]
        // Control Visibility For Text Note Settings
        public Visibility VerticalOffsetByElementFaceVisibility { get; set; } = Visibility.Collapsed;

        public double VerticalOffsetByElementFace { get; set; }

        /// <summary>
        /// Set by the TagginRuleAvoidTagOverlap setter; its own setter changes nothing else.
        /// </summary>
        public bool AvoidTagOverlap { get; set; }

        private Visibility _verticalPropertiesVisibility;

        [XmlIgnore]
        public Visibility VerticalPropertiesVisibility
        {
            get => this._verticalPropertiesVisibility;
            set
            {
                this._verticalPropertiesVisibility = value;
                this.OnPropertyChanged(nameof(this.VerticalPropertiesVisibility));
            }
        }

        private Visibility _horizontalPropertiesVisibility;

        [XmlIgnore]
        public Visibility HorizontalPropertiesVisibility
        {
            get => this._horizontalPropertiesVisibility;
            set
            {
                this._horizontalPropertiesVisibility = value;
                this.OnPropertyChanged(nameof(this.HorizontalPropertiesVisibility));
            }
        }

        public PreferredPosition()
        {
            // Both axes start at Center, so neither setter's PositionByHost coupling runs, and the
            // notifications raised here have no subscribers yet.
            this.TagginRulePositionHorizontal = TagginRulePositionHorizontal.Center;
            this.TagginRulePositionVertical = TagginRulePositionVertical.Center;

            this.TagginRuleAvoidTagOverlap = TagginRuleAvoidTagOverlap.None;

            // CurrentProjectDocument has no initializer, so in a fresh instance this check always
            // passes and the static document is used.
            if (this.CurrentProjectDocument == null)
            {
                this.CurrentProjectDocument = GLOBAL_SETTINGS.DocumentStatic;
            }
        }

    }
}
