/*
 * Settings for one kind of element cut into or added to frame members: vertical holes, details on
 * horizontal elements or details on studs. For each horizontal member kind (top, bottom,
 * additional horizontal, nogging, header, sill, top cover, bottom pad, top-support header) it
 * keeps an insert location, and all but the top-support header also have an on/off flag.
 * InsertLocation.None stands for off. UpdateOnOffByNone and UpdateNoneByOnOff bring flags and
 * locations into step in either direction. Most flag and location setters raise PropertyChanged
 * for binding. The two constructors choose between hole defaults and detail defaults;
 * IsAnythingToCut requires the CutHoles switch plus at least one target.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using static EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util.DefaultSettingsUtilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects
{
    /// <summary>
    /// Serialized with XmlSerializer; members marked XmlIgnore are left out of the stored form.
    /// </summary>
    public class VerticalHolesInfo : CommonTypeInfoBase, IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        private double _offset;
        private OffsetFromType _offsetFrom;
        private bool _offsetFromLocationLine;
        private bool _cutBottom;
        private bool _cutTop;
        private bool _cutAdditionalHor;
        private bool _cutNogging;
        private bool _cutSlopedTopBottom;
        private bool _cutOnlySlopedTopBottom;
        private bool _cutHoles;
        private bool _cutSill;
        private InsertLocation _headerInsertLocation;
        private InsertLocation bottomInsertLocation;
        private InsertLocation additionalHorInsertLocation;
        private InsertLocation noggingInsertLocation;
        private bool updateHolesPositons = true;
        /// <summary>
        /// The parameterless constructor overrides this with Top; the three-argument constructor
        /// keeps Bottom.
        /// </summary>
        private InsertLocation topInsertLocation = InsertLocation.Bottom;
        /// <summary>
        /// Used only by the parameterless constructor as the group name for vertical holes.
        /// </summary>
        private string _groupName = "VerticalHoleElements";
        /// <summary>
        /// Not serialized, so a deserialized instance has the value its parameterless constructor
        /// leaves, "VerticalHoles", even if it was saved from a details instance.
        /// </summary>
        [XmlIgnore]
        public string TAG { get; set; } = "VerticalHoles";
        /// <summary>
        /// Not serialized; a deserialized instance gets VerHoleElement from the parameterless
        /// constructor.
        /// </summary>
        [XmlIgnore]
        public StudType StudsType { get; set; } = StudType.VerHoleElement;
        /// <summary>
        /// A public field, so XmlSerializer stores it. The initializer makes it non-null from
        /// construction; the capacity of 3 is not a limit.
        /// </summary>
        public System.Collections.Generic.List<VerticalHolesInfo> AdditionalTabs = new System.Collections.Generic.List<VerticalHolesInfo>(3);

        public bool AllowBothSidesOfConnection { get; set; }
        /// <summary>Update Hole positions after Edit Holes command</summary>

        public bool UpdateHolesPositions
        {
            get => true; //Always ON
            set { updateHolesPositons = value; }
        }

        public bool UseOnlyThenSupportIsCrossedTotalyByHost { get; set; } = true;
        public bool UseOnlyThenJoistIsCrossingHost { get; set; } = true;
        public bool UseOnlyThenLConnection { get; set; } = true;
        public double MinDistanceBetweenStuds { get; set; } = 1;
        public bool ConnectToWebFaces { get; set; }
        public bool IncludeOpenings { get; set; }
        //Header
        private bool _cutHeader;
        public bool CutHeader { get => _cutHeader; set { _cutHeader = value; OnPropertyChanged(); } }
        /// <summary>
        /// Consulted for every stud type except TopSupportHeaderStud, which uses
        /// TopSupportHeaderInsertLocation instead.
        /// </summary>
        public InsertLocation HeaderInsertLocation
        {
            get => _headerInsertLocation;
            set
            {
                _headerInsertLocation = value;
                OnPropertyChanged();
            }
        }
        //Sill
        private InsertLocation sillInsertLocation = InsertLocation.Bottom;
        public bool CutSill
        {
            get => _cutSill;
            set
            {
                _cutSill = value;
                OnPropertyChanged();
            }
        }
        public InsertLocation SillInsertLocation { get { return sillInsertLocation; } set { sillInsertLocation = value; OnPropertyChanged(); } }

        public bool CutHoles { get { return _cutHoles; } set { _cutHoles = value; OnPropertyChanged(); } }

        public bool FlipWorkPlane { get; set; }
        /// <summary>Create Holes on Exactly at sloped top and bottom elements</summary>

        public bool CutSlopedTopBottom { get { return _cutSlopedTopBottom; } set { _cutSlopedTopBottom = value; OnPropertyChanged(); } }
        public bool CutOnlySlopedTopBottom { get { return _cutOnlySlopedTopBottom; } set { _cutOnlySlopedTopBottom = value; OnPropertyChanged(); } }

        public bool CutBottom
        {
            get => _cutBottom;
            set
            {
                _cutBottom = value;
                OnPropertyChanged();
            }
        }
        public InsertLocation BottomInsertLocation { get { return bottomInsertLocation; } set { bottomInsertLocation = value; OnPropertyChanged(); } }
        public bool CutTop
        {
            get => _cutTop;
            set
            {
                _cutTop = value;
                OnPropertyChanged();
            }
        }
        public InsertLocation TopInsertLocation
        {
            get => topInsertLocation;
            set
            {
                topInsertLocation = value;
                OnPropertyChanged();
            }
        }
        private bool _cutTopCover;
        private InsertLocation _topCoverInsertLocation;
        private bool _cutBottomPad;
        private InsertLocation _bottomPadInsertLocation;
        public bool CutTopCover { get => _cutTopCover; set { _cutTopCover = value; OnPropertyChanged(); } }
        public InsertLocation TopCoverInsertLocation { get => _topCoverInsertLocation; set { _topCoverInsertLocation = value; OnPropertyChanged(); } }
        public bool CutBottomPad { get => _cutBottomPad; set { _cutBottomPad = value; OnPropertyChanged(); } }
        public InsertLocation BottomPadInsertLocation { get => _bottomPadInsertLocation; set { _bottomPadInsertLocation = value; OnPropertyChanged(); } }

        public bool CutAdditionalHor
        {
            get => _cutAdditionalHor;
            set
            {
                _cutAdditionalHor = value;
                OnPropertyChanged();
            }
        }
        public InsertLocation AdditionalHorInsertLocation { get { return additionalHorInsertLocation; } set { additionalHorInsertLocation = value; OnPropertyChanged(); } }
        public bool CutNogging
        {
            get => _cutNogging;
            set
            {
                _cutNogging = value;
                OnPropertyChanged();
            }
        }
        public InsertLocation NoggingInsertLocation
        {
            get => noggingInsertLocation;
            set
            {
                noggingInsertLocation = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Offset, OffsetFrom and OffsetFromLocationLine raise no PropertyChanged, unlike the cut
        /// flags and insert locations.
        /// </summary>
        public OffsetFromType OffsetFrom
        {
            get => _offsetFrom;
            set { _offsetFrom = value; }
        }
        public double Offset
        {
            get => _offset;
            set { _offset = value; }
        }
        public bool OffsetFromLocationLine
        {
            get => _offsetFromLocationLine;
            set
            {
                _offsetFromLocationLine = value;
            }
        }
        public bool UseNestedElements { get; set; }
        public bool AddDetailsOnlyIfVerticalElementHasLeftRight { get; set; }
        public bool AddDetailsOnAllPlatesIfStudsAreNested { get; set; }

        /// <summary>
        /// Creates an empty list only when AdditionalTabs is null; an existing list keeps its
        /// items.
        /// </summary>
        public void InitAdditionalTabs(bool isDetals = true, bool isDetailsOnStud = false)
        {
            if (AdditionalTabs is null)
            {
                AdditionalTabs = new System.Collections.Generic.List<VerticalHolesInfo>();
            }
        }

        /// <summary>
        /// Hole defaults: every insert location is Top except BottomPadInsertLocation, which keeps
        /// the enum default, and TopSupportHeaderInsertLocation, which stays None. All Cut flags
        /// stay false.
        /// </summary>
        public VerticalHolesInfo()
        {
            TopInsertLocation = InsertLocation.Top;
            BottomInsertLocation = InsertLocation.Top;
            NoggingInsertLocation = InsertLocation.Top;
            AdditionalHorInsertLocation = InsertLocation.Top;
            HeaderInsertLocation = InsertLocation.Top;
            SillInsertLocation = InsertLocation.Top;
            TopCoverInsertLocation = InsertLocation.Top;
            Rotate90 = false;
            Rotate180 = false;
            GroupName = _groupName;
            StudsType = StudType.VerHoleElement;
        }
        /// <summary>Vertical Holes Info Defaults</summary>
        public VerticalHolesInfo(bool detailelements, bool initAdditionalTabs, bool isStud = false)
        {
            // No insert location is set here, so Top and Sill start at Bottom, the top-support
            // header at None, and the rest at the enum default. isStud switches group name, stud
            // type and tag from details on horizontal elements to details on studs.
            Rotate90 = false;
            Rotate180 = false;
            GroupName = "DetailsOnHorizontalElements";
            StudsType = StudType.DetailsOnHorizontal;
            TAG = "DetailsOnHorizontal";
            if (isStud)
            {
                GroupName = "DetailsOnStuds";
                StudsType = StudType.DetailsOnStud;
                TAG = "DetailsOnStuds";
            }

            if (initAdditionalTabs)
            {
                InitAdditionalTabs();
            }
        }

        #region NotifiedPropertiesForViewmodel
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the name of the calling property, so the setters pass nothing.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public string DisplayName { get; set; }
        
        public bool UseAddDetailsCommand { get; set; }
        #endregion

        #region NewMethods
        /// <summary>
        /// False whenever CutHoles is false. Otherwise true if any target is on. Example: with
        /// every Cut flag except CutHoles false and TopSupportHeaderInsertLocation set to Top,
        /// IsSetToCut makes the result true.
        /// </summary>
        public bool IsAnythingToCut(bool isSeparateAddDetailsOperation)
        {
            return
                CutHoles &&
                (CutAdditionalHor
                || CutBottom
                || CutNogging
                || CutTop
                || CutTopCover
                || CutBottomPad
                || CutSlopedTopBottom
                || CutOnlySlopedTopBottom
                || CutSill
                || CutHeader
                || IsSetToCut(StudType.TopSupportHeaderStud)
                );
        }
        #endregion
        #region OnOffMethods
        /// <summary>
        /// When updating UI.xaml we will need to call this method to allow us to update OnOff buttons
        /// </summary>
        internal void UpdateOnOffByNone()
        {
            // Each flag becomes true exactly when its location is not None. The top-support header
            // has no flag and is not touched.
            try
            {
                CutTop = TopInsertLocation != InsertLocation.None;
                CutBottom = BottomInsertLocation != InsertLocation.None;
                CutAdditionalHor = AdditionalHorInsertLocation != InsertLocation.None;
                CutHeader = HeaderInsertLocation != InsertLocation.None;
                CutNogging = NoggingInsertLocation != InsertLocation.None;
                CutSill = SillInsertLocation != InsertLocation.None;
                CutTopCover = TopCoverInsertLocation != InsertLocation.None;
                CutBottomPad = BottomPadInsertLocation != InsertLocation.None;
            }
            catch (Exception) {; }
        }

        /// <summary>
        /// Works only toward off: a false flag sets its location to None, and a true flag leaves
        /// the location unchanged. Example: CutTop false with TopInsertLocation Top gives None, and
        /// a later UpdateOnOffByNone keeps CutTop false.
        /// </summary>
        internal void UpdateNoneByOnOff()
        {
            try
            {
                if (!CutTop)
                    TopInsertLocation = InsertLocation.None;
                if (!CutBottom)
                    BottomInsertLocation = InsertLocation.None;
                if (!CutAdditionalHor)
                    AdditionalHorInsertLocation = InsertLocation.None;
                if (!CutHeader)
                    HeaderInsertLocation = InsertLocation.None;
                if (!CutNogging)
                    NoggingInsertLocation = InsertLocation.None;
                if (!CutSill)
                    SillInsertLocation = InsertLocation.None;
                if (!CutTopCover)
                    TopCoverInsertLocation = InsertLocation.None;
                if (!CutBottomPad)
                    BottomPadInsertLocation = InsertLocation.None;
            }
            catch (Exception) {; }
        }
        #endregion

        /// <summary>
        /// TopSupportHeaderStud is judged by its own location; any other stud type falls back to
        /// CutHeader.
        /// </summary>
        public bool IsSetToCut(StudType headerStudType)
        {
            return headerStudType switch
            {
                StudType.TopSupportHeaderStud => TopSupportHeaderInsertLocation != InsertLocation.None,
                _ => CutHeader,
            };
        }

        public InsertLocation GetHeaderInsertLocation(StudType headerStudType)
        {
            return headerStudType == StudType.TopSupportHeaderStud ? TopSupportHeaderInsertLocation : HeaderInsertLocation;
        }
        /// <summary>
        /// Starts at None, so the top-support header is not cut until a location is set.
        /// </summary>
        private InsertLocation _topSupportHeaderInsertLocation = InsertLocation.None;
        public InsertLocation TopSupportHeaderInsertLocation { get => _topSupportHeaderInsertLocation; set { _topSupportHeaderInsertLocation = value; OnPropertyChanged(); } }
    }
}
