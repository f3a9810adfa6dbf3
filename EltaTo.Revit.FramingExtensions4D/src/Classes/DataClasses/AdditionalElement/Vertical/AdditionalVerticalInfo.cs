/*
 * Settings for an additional vertical element: count, spacing, placement and cut options. The
 * class is serialized to XML, and its two create-data subclasses are declared with XmlInclude.
 * Block settings are created lazily by migrating from this object when none were stored. Several
 * placement properties are excluded from XML through ShouldSerialize methods that return false, so
 * they keep their initial values after loading.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;


namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    /// <summary>
    /// XmlInclude lets XmlSerializer write and read subclass instances held in members typed as
    /// this class.
    /// </summary>
    [XmlInclude(typeof(AdditionalVerticalAdditionalStudCreateData))]
    [XmlInclude(typeof(AdditionalVerticalCreateData))]
    public class AdditionalVerticalInfo :
        CommonTypeInfoBase,
        IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        #region VerticalBlockSettings

        private string _groupName  = "VerAdditionalElements";
        /// <summary>
        /// StudsType is not serialized. Both constructors set it again explicitly.
        /// </summary>
        [XmlIgnore] public StudType StudsType { get; set; } = StudType.VerAdditionalElementStud;

        private AdditionalVerticalBlockSettings _settings;

        /// <summary>
        /// The first read with no stored settings calls Migrate on this object and caches the
        /// result. Assigning null makes the next read migrate again.
        /// </summary>
        public AdditionalVerticalBlockSettings Settings
        {
            get
            {
                if (_settings == null)
                    _settings = AdditionalVerticalBlockSettingsUtils.Migrate(this);
                return _settings;
            }
            set { _settings = value; }
        }

       

        #endregion

        #region VerticalSettings

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// TAG always returns "AdditionalVer". The setter discards its value, and the property is
        /// not serialized.
        /// </summary>
        [XmlIgnore] public string TAG { get { return "AdditionalVer"; } set { } }
        public string DisplayName { get; set; }
        public string GroupUid { get; set; }
        public int NumberInGroup { get; set; }
        public bool DeleteGroup { get; set; }
        /// <summary>
        /// Number and Spacing both start at 1.
        /// </summary>
        public int Number { get; set; } = 1;
        public double Spacing { get; set; } = 1;

        /// <summary>
        /// Preassembled is not serialized. Each new instance, including one created while loading,
        /// gets a fresh PreasembledInfo.
        /// </summary>
        [XmlIgnore] public PreasembledInfo Preassembled { get; set; } = new PreasembledInfo();

        public InsertDirection DirectionFromSelected { get; set; } = InsertDirection.Right;
        public double DistanceFromLock { get; set; }

        public MeasureDirection LockDirectionForm { get; set; }
        public double Offset { get; set; }
        public BridgingCutType CutType { get; set; } = BridgingCutType.OtherElementsCutsBridgingElement;
        public bool BuildInPlace { get; set; }
        public BraceAddPossiton AddToSide { get; set; } = BraceAddPossiton.ToCenter;

        #endregion

        public AdditionalVerticalInfo()
        {
            GroupName = _groupName;
            StudsType = StudType.VerAdditionalElementStud;
        }

        /// <summary>
        /// The base constructor copies from the given type first. Then the group name and stud type
        /// are reset to this class's values.
        /// </summary>
        public AdditionalVerticalInfo(CommonTypeInfoBase type) 
        : base(type)
        {
            GroupName = _groupName;
            StudsType = StudType.VerAdditionalElementStud;
        }

        #region ShouldSerialize

        /// <summary>
        /// XmlSerializer calls ShouldSerializeX before writing property X. Returning false means
        /// the property is never written.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDirectionFromSelected()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDistanceFromLock()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLockDirectionForm()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOffset()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBuildInPlace()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeAddToSide()
        {
            return false;
        }

        /// <summary>
        /// Spacing is never saved. A value of 2.5 before saving loads back as the initial value of
        /// 1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSpacing()
        {
            return false;
        }

        #endregion
    }
}
