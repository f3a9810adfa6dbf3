/*
 * Observable view model for one member entry in a custom join, covering its type, rotation,
 * spacing, count, position, alignment and several sub-settings. Changes raise PropertyChanged so
 * that bound views can refresh. Several setters cascade into each other: Position clears
 * alignment, Count and RotatedPosition keep wall-reinforcement pairs consistent and toggle
 * visibility flags, and RotateBy maps onto the two rotation flags. Properties marked XmlIgnore
 * hold UI-only state and are left out of XML serialization. Changes inside TrimmerData are
 * forwarded through this item's PropertyChanged.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Utilities;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class ItemInJoinVm : INotifyPropertyChanged
    {
        #region VariableProps

        public SerializedTypeByDepth TypeDefinition { get; set; }

        private bool _rotate90;
        private bool _rotate180;

        private Rotation _rotateBy;
        private bool _flip;
        private double _spacing;
        private bool _depthByLayer;
        private JoinItemPossition _position;
        /// <summary>
        /// Count starts at 1 and RotatedPosition at Center; the wall-reinforcement logic in their
        /// setters relies on these defaults.
        /// </summary>
        private int _count = 1;
        private JoinItemRotatedPositionType _rotatedPosition = JoinItemRotatedPositionType.Center;
        private JoinItemAllignType _allignType;
        private BuildInPlaceData _buildInPlaceSettings = new BuildInPlaceData();
        private bool _isSelectedInUI;
        private bool _preAssembled;
        private bool _isDiagonalBraceGroup;
        private DiagonalHeaderBraceGroupData _diagonalBraceGroupSettings = new DiagonalHeaderBraceGroupData();
        private TrimmerData _trimmerData = new TrimmerData();
        private bool _isWallReinforcement;


        public ExtendEndsData ExtendEnds { get; set; } = new ExtendEndsData();

        public bool Rotate90
        {
            get { return _rotate90; }
            set
            {
                _rotate90 = value;
                OnPropertyChanged(nameof(Rotate90));
            }
        }

        public bool Rotate180
        {
            get { return _rotate180; }
            set
            {
                _rotate180 = value;
                OnPropertyChanged(nameof(Rotate180));
            }
        }

        public Rotation RotateBy
        {
            get
            {
                // While the stored value is Undefined, it is derived from the two flags and
                // cached. Example: Rotate90 true and Rotate180 false give Rotate90; both true give
                // Rotate270. Once cached, later direct changes to the flags do not update it.
                if (_rotateBy == Rotation.Undefined)
                {
                    if (Rotate90 && Rotate180)
                    {
                        _rotateBy = Rotation.Rotate270;
                    }
                    else if (Rotate180)
                    {
                        _rotateBy = Rotation.Rotate180;
                    }
                    else if (Rotate90)
                    {
                        _rotateBy = Rotation.Rotate90;
                    }
                    else
                    {
                        _rotateBy = Rotation.Rotate0;
                    }
                }
                return _rotateBy;
            }
            set
            {
                // The flags are written first, each raising its own change, and then the value is
                // stored. Undefined or any other value leaves the flags untouched.
                switch (value)
                {
                    case Rotation.Rotate270:
                        Rotate90 = true;
                        Rotate180 = true;
                        break;
                    case Rotation.Rotate180:
                        Rotate90 = false;
                        Rotate180 = true;
                        break;
                    case Rotation.Rotate90:
                        Rotate90 = true;
                        Rotate180 = false;
                        break;
                    case Rotation.Rotate0:
                        Rotate90 = false;
                        Rotate180 = false;
                        break;
                }

                _rotateBy = value;
                OnPropertyChanged(nameof(RotateBy));
            }
        }

        public bool Flip
        {
            get { return _flip; }
            set
            {
                _flip = value;
                OnPropertyChanged(nameof(Flip));
            }
        }

        public double Spacing
        {
            get { return _spacing; }
            set
            {
                _spacing = value;
                OnPropertyChanged(nameof(Spacing));
            }
        }

        public int Count
        {
            get { return _count; }
            set
            {
                // Captured before _count is overwritten: true only for a change from 2 to 1.
                var wasCountTwo = _count == 2 && value == 1;
                // Stored before the cascade below, so when RotatedPosition is set to Center its
                // Count == 2 check sees the new value and does not recurse back into this setter.
                _count = value;

                #region for wallReinforcement specific

                if (IsWallReinforcement && wasCountTwo)//index 2 to index 1
                {
                    RotatedPosition = JoinItemRotatedPositionType.Center;
                    PositionVisibility = Visibility.Visible;

                }
                // Any assignment that does not set a wall-reinforcement item to 2 leaves Position
                // visible, including every assignment on items that are not wall reinforcement.
                if (IsWallReinforcement && value == 2)//index 1 to index 2
                {
                    if (RotatedPosition == JoinItemRotatedPositionType.Center)
                    {
                        RotatedPosition = JoinItemRotatedPositionType.Internal;
                    }
                    PositionVisibility = Visibility.Hidden;
                }
                else
                {
                    PositionVisibility = Visibility.Visible;
                }

                #endregion
                OnPropertyChanged(nameof(Count));
            }
        }

        public JoinItemPossition Position
        {
            get { return _position; }
            set
            {
                _position = value;
                // Alignment only applies to centred items, so any other position resets it to
                // None.
                if (Position != JoinItemPossition.Center)
                {
                    AllignType = JoinItemAllignType.None;
                }
                OnPropertyChanged(nameof(Position));
                OnPropertyChanged(nameof(IsAllignTypeEnabled));//Name = Allignment and is disabled for center
                OnPropertyChanged(nameof(IsSpacingEnabled));
            }
        }

        [XmlIgnore]
        public Visibility PositionVisibility
        {
            get { return _positionVisibility; }
            set
            {
                _positionVisibility = value;
                OnPropertyChanged(nameof(PositionVisibility));
            }
        }
        /// <summary>
        /// Hidden until a Count assignment makes it visible.
        /// </summary>
        private Visibility _positionVisibility = Visibility.Hidden;

        [XmlIgnore]
        public Visibility SideCoverVisibility
        {
            get { return _sideCoverVisibility; }
            set
            {
                _sideCoverVisibility = value;
                OnPropertyChanged(nameof(SideCoverVisibility));
            }
        }
        private Visibility _sideCoverVisibility = Visibility.Hidden;

        [XmlIgnore]
        public bool IsTypeAndDepthByCoreEnabled
        {
            get { return _isTypeAndDepthByCoreEnabled; }
            set
            {
                // PropertyChanged is raised only on a real change, which avoids redundant UI
                // updates.
                var changed = _isTypeAndDepthByCoreEnabled != value;
                _isTypeAndDepthByCoreEnabled = value;
                if (changed)
                    OnPropertyChanged(nameof(IsTypeAndDepthByCoreEnabled));
            }
        }
        private bool _isTypeAndDepthByCoreEnabled = true;

        public JoinItemRotatedPositionType RotatedPosition
        {
            get { return _rotatedPosition; }
            set
            {
                _rotatedPosition = value;
                if (IsWallReinforcement)
                {
                    // Both sides of this check hold the new value, so Center hides the side cover
                    // and any other position shows it.
                    if (value == JoinItemRotatedPositionType.Center || _rotatedPosition == JoinItemRotatedPositionType.Center)
                    {
                        SideCoverVisibility = Visibility.Hidden;
                    }
                    else
                    {
                        SideCoverVisibility = Visibility.Visible;
                    }
                    // A centred wall-reinforcement pair becomes a single member. Setting Count to
                    // 1 here re-enters this setter through Count's 2-to-1 branch with Center; that
                    // nested call stops because Count is already 1.
                    if (value == JoinItemRotatedPositionType.Center && Count == 2)
                    {
                        Count = 1;
                    }
                    OnPropertyChanged(nameof(Count));
                }
                OnPropertyChanged(nameof(RotatedPosition));
            }
        }
        [XmlIgnore]
        public bool IsAllignTypeEnabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Spacing can be edited only for positions that JoinItemPositionUtils.IsCenter does not
        /// treat as centred.
        /// </summary>
        [XmlIgnore]
        public bool IsSpacingEnabled
        {
            get
            {
                return !JoinItemPositionUtils.IsCenter(Position);
            }
        }

        [XmlIgnore]
        public bool IsSelectedInUI
        {
            get { return _isSelectedInUI; }
            set
            {
                var changed = _isSelectedInUI != value;
                _isSelectedInUI = value;
                // On a change, the current TrimmerData's TrimmerDataChanged action is also
                // invoked, so listeners on the trimmer hear about selection changes too.
                if (changed)
                {
                    OnPropertyChanged(nameof(IsSelectedInUI));
                    TrimmerData.TrimmerDataChanged?.Invoke();
                }

            }
        }

        public JoinItemAllignType AllignType
        {
            get { return _allignType; }
            set
            {
                var changed = _allignType != value;
                _allignType = value;
                if (changed)
                {
                    OnPropertyChanged(nameof(AllignType));
                    // Position is raised as well, so bindings that depend on Position read again
                    // after an alignment change.
                    OnPropertyChanged(nameof(Position));
                }
            }
        }

        public bool DepthByLayer
        {
            get { return _depthByLayer; }
            set
            {
                _depthByLayer = value;
                OnPropertyChanged(nameof(DepthByLayer));
            }
        }

        public bool PreAssembled
        {
            get { return _preAssembled; }
            set
            {
                _preAssembled = value;
                OnPropertyChanged(nameof(PreAssembled));
            }
        }

        /// <summary>
        /// Replacing this object raises no notification; the same holds for
        /// DiagonalBraceGroupSettings and CutSettings.
        /// </summary>
        public BuildInPlaceData BuildInPlaceSettings
        {
            get { return _buildInPlaceSettings; }
            set { _buildInPlaceSettings = value; }
        }



        public bool IsDiagonalBraceGroup
        {
            get { return _isDiagonalBraceGroup; }
            set
            {
                _isDiagonalBraceGroup = value;
                OnPropertyChanged(nameof(IsDiagonalBraceGroup));
            }
        }

        public DiagonalHeaderBraceGroupData DiagonalBraceGroupSettings
        {
            get { return _diagonalBraceGroupSettings; }
            set { _diagonalBraceGroupSettings = value; }
        }

        public TrimmerData TrimmerData
        {
            get { return _trimmerData; }
            // Assigning a trimmer hooks its PropertyChanged to be forwarded. The instance created
            // by the field initializer is not hooked until this property is assigned.
            set
            {
                _trimmerData = value;
                AttachJoinedItemInnerPropertiesChangedEvent();
            }
        }

        [XmlIgnore]
        public bool IsWallReinforcement
        {
            get { return _isWallReinforcement; }
            set
            {
                _isWallReinforcement = value;
                OnPropertyChanged(nameof(IsWallReinforcement));
            }
        }

        #endregion

        public bool CutsOtherElements { get; set; }
        public bool ReplaceTypeWithExternalType { get; set; }

        public CustomCutSettings CutSettings { get; set; } = new CustomCutSettings();


        //Constructors
        #region Constructors

        public ItemInJoinVm()
        {
        }
        /// <summary>
        /// Fills this instance from another one through ReflectionUtils.CloneObject. What is
        /// copied, and how deeply, depends on that helper.
        /// </summary>
        public ItemInJoinVm(ItemInJoinVm from)
        {
            ReflectionUtils.CloneObject(this, from);

        }

        #endregion

        #region Event Emiters

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Only IsDiagonalBraceGroup raises a change; the fresh default settings object is assigned
        /// silently.
        /// </summary>
        public void ClearDiagonalBraceGrouopSettings()
        {
            IsDiagonalBraceGroup = false;
            DiagonalBraceGroupSettings = new DiagonalHeaderBraceGroupData();
        }

        #endregion

        #region Methods
        private void AttachJoinedItemInnerPropertiesChangedEvent()
        {
            if (TrimmerData != null)
            {
                // Removing the handler before adding it keeps a single subscription when the same
                // trimmer is assigned more than once.
                TrimmerData.PropertyChanged -= OnTrimmerDataPropertyChanged;
                TrimmerData.PropertyChanged += OnTrimmerDataPropertyChanged;
            }
        }

        /// <summary>
        /// The trimmer, not this item, is passed as sender, so listeners can tell a forwarded
        /// trimmer change apart by its sender.
        /// </summary>
        public void OnTrimmerDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(sender, new PropertyChangedEventArgs(e.PropertyName));
        }

        #endregion
    }
}
