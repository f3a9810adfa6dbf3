/*
 * Holds settings for where dimension text notes go and whether dimension lines join at the four
 * corners, raising PropertyChanged for WPF bindings. PutNoteUnderlines and JoinDimensionCorners
 * exclude each other: turning either on turns the other off, and the master join flag also
 * overwrites all four corner flags. Allow maps a left/right and top/bottom choice to the matching
 * corner flag.
 */
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    public class JoinDimensionsInCorners : INotifyPropertyChanged
    {
        private bool _putNoteUnderlines;
        private bool _noteUnderlineTop;
        private bool _noteUnderlineBottom;
        private bool _noteUnderlineLeft;
        private bool _noteUnderlineRight;
        private TextNotePlacementMode _textNotePlacementMode;



        /// <summary>
        /// Joining defaults to on with all four corners on, and underlines default to off.
        /// </summary>
        private bool _joinDimensionCorners = true;
        public JoinDimensionsInCorners()
        {

        }

        /// <summary>
        /// Not serialized, so after loading this value is the enum default; the placement that
        /// PutNoteUnderlines sets lives in TextNotePositionSetings instead.
        /// </summary>
        [XmlIgnore]
        public TextNotePlacementMode TextNotePlacementMode
        {
            get
            {
                return _textNotePlacementMode;
            }
            set
            {
                _textNotePlacementMode = value;
                OnPropertyChanged();
            }
        }

        public bool PutNoteUnderlines
        {
            get
            {
                return _putNoteUnderlines;
            }
            set
            {
                _putNoteUnderlines = value;
                OnPropertyChanged();
                // IsTextNotePossitionsEnabled is computed from this flag and raises no
                // notification of its own, so it is announced here.
                OnPropertyChanged(nameof(IsTextNotePossitionsEnabled));
                // Turning underlines on clears corner joining, which in turn clears the four
                // corner flags, and resets the nested placement mode to DefaultSmartAssemblies.
                // Turning them off changes nothing else.
                if (value)
                {
                    JoinDimensionCorners = false;
                    TextNotePositionSetings.TextNotePlacementMode = TextNotePlacementMode.DefaultSmartAssemblies;
                }
            }
        }

        public bool NoteUnderlineTop
        {
            get
            {
                return _noteUnderlineTop;
            }
            set
            {
                _noteUnderlineTop = value;
                OnPropertyChanged();
            }
        }

        public bool NoteUnderlineBottom
        {
            get
            {
                return _noteUnderlineBottom;
            }
            set
            {
                _noteUnderlineBottom = value;
                OnPropertyChanged();
            }
        }

        public bool NoteUnderlineLeft
        {
            get
            {
                return _noteUnderlineLeft;
            }
            set
            {
                _noteUnderlineLeft = value;
                OnPropertyChanged();
            }
        }

        public bool NoteUnderlineRight
        {
            get
            {
                return _noteUnderlineRight;
            }
            set
            {
                _noteUnderlineRight = value;
                OnPropertyChanged();
            }
        }


        public bool JoinDimensionCorners
        {
            get
            {
                return _joinDimensionCorners;
            }
            set
            {
                _joinDimensionCorners = value;
                OnPropertyChanged();
                // The mutual reset stops after one step: each setter only resets the other when
                // its own value is true, so setting PutNoteUnderlines to false does not come back
                // here.
                if (value)
                {
                    PutNoteUnderlines = false;
                }
                // Any assignment, true or false, overwrites all four corner flags, so per-corner
                // choices made earlier are lost whenever this flag is set.
                JoinBottomLeftCorner = JoinBottomRightCorner = JoinTopLeftCorner = JoinTopRightCorner = value;

            }
        }

        private bool _joinTopLeftCorner = true;
        public bool JoinTopLeftCorner
        {
            get
            {
                return _joinTopLeftCorner;
            }
            set
            {
                _joinTopLeftCorner = value;
                OnPropertyChanged();
            }
        }

        private bool _joinTopRightCorner = true;

        public bool JoinTopRightCorner
        {
            get
            {
                return _joinTopRightCorner;
            }
            set
            {
                _joinTopRightCorner = value;
                OnPropertyChanged();
            }
        }

        private bool _joinBottomLeftCorner = true;

        public bool JoinBottomLeftCorner
        {
            get
            {
                return _joinBottomLeftCorner;
            }
            set
            {
                _joinBottomLeftCorner = value;
                OnPropertyChanged();
            }
        }

        private bool _joinBottomRightCorner = true;
        public bool JoinBottomRightCorner
        {
            get
            {
                return _joinBottomRightCorner;
            }
            set
            {
                _joinBottomRightCorner = value;
                OnPropertyChanged();
            }
        }


        private TextNotePositionSettings _textNotePositionSetings = new TextNotePositionSettings();
        public TextNotePositionSettings TextNotePositionSetings
        {
            get { return _textNotePositionSetings; }
            set
            {
                _textNotePositionSetings = value;
            }
        }
        [XmlIgnore]
        public bool IsTextNotePossitionsEnabled
        {
            get
            {
                return !PutNoteUnderlines;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        /// <summary>
        /// Bottom cases are checked first; for example Allow(true, false) returns JoinTopLeftCorner
        /// and Allow(false, false) falls through to JoinTopRightCorner.
        /// </summary>
        public bool Allow(bool isLeft, bool isBottom)
        {
            if (isLeft && isBottom)
            {
                return JoinBottomLeftCorner;
            }
            if (!isLeft && isBottom)
            {
                return JoinBottomRightCorner;
            }
            if (isLeft)
            {
                return JoinTopLeftCorner;
            }

            return JoinTopRightCorner;
        }
        /// <summary>
        /// Shallow copy: field values are copied one by one and no nested object is copied.
        /// </summary>
        public JoinDimensionsInCorners GetCopy()
        {
            return (JoinDimensionsInCorners)this.MemberwiseClone();
        }
    }
}
