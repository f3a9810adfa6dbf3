/*
 * Holds one group of inline-edited nailing values: whether to nail, the start, end and side
 * offsets, the spacing between nails and the nailing device index. Each setter stores the value
 * first and then calls OnPropertyChanged with the property's name, so a listener reads the new
 * value. The call is made on every set, even when the value is unchanged. The two InitNew
 * factories build instances with default values, and one of them also sets a given spacing.
 */
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Nailing settings that are edited inline. Every setter raises PropertyChanged so the bound
    /// controls refresh.
    /// </summary>
    public class NailingSettingInline:UiGroupCaption
    {
        /// <summary>
        /// This field is protected, so a subclass can write it directly. A direct write skips the
        /// PropertyChanged notification that the Perform setter raises.
        /// </summary>
        protected bool _perform;
        public bool Perform
        {
            get
            {
                return _perform;
            }
            set
            {
                _perform = value;
                OnPropertyChanged(nameof(Perform));
            }
        }
      
        private double _startOffset;
        public double StartOffset
        {
            get
            {
               return _startOffset;
            }
            set
            {
                _startOffset = value;
                OnPropertyChanged(nameof(StartOffset));
            }
        }

        private double _endOffset;

        public double EndOffset
        {
            get
            {
                return _endOffset;
            }
            set
            {
                _endOffset = value;
                OnPropertyChanged(nameof(EndOffset));
            }
        }
        
        private double _sideOffset;
        public double SideOffset
        {
            get
            {
               return _sideOffset;
            }
            set
            {
                _sideOffset = value;
                OnPropertyChanged(nameof(SideOffset));
            }
        }
        
        private double _nailingSpacing;
        public double NailingSpacing
        {
            get
            {
                return _nailingSpacing;
            }
            set
            {
                _nailingSpacing = value;
                OnPropertyChanged(nameof(NailingSpacing));
            }
        }

        /// <summary>
        /// The backing field defaults to device 12. The field is declared at the end of the class.
        /// </summary>
        public  int NailingDeviceIndex
        {
            get { return _nailingDeviceIndex; }
            set
            {
                _nailingDeviceIndex = value;
                OnPropertyChanged(nameof(NailingDeviceIndex));
            }
        }

        /// <summary>
        /// Returns an instance with Perform false, every offset and the spacing at 0, and the
        /// device index at 12.
        /// </summary>
        public static NailingSettingInline InitNew()
        {
            return new NailingSettingInline();
        }

        /// <summary>
        /// Sets only the spacing. All the other settings keep their defaults.
        /// </summary>
        public static NailingSettingInline InitNew(double nailingSpacing)
        {
            // The object initializer runs through the NailingSpacing setter, so PropertyChanged is
            // raised once for NailingSpacing while the object is being created.
            return new NailingSettingInline()
            {
                NailingSpacing = nailingSpacing
            };
        }

        /// <summary>
        /// Field initializers run before the constructor body, so placing this field at the end of
        /// the class does not change the starting value seen by InitNew.
        /// </summary>
        private int _nailingDeviceIndex=12;
    }
}
