/*
 * Extends the inline nailing settings from NailingSettingInline with one more bindable value, an
 * incremental spacing that starts at zero and raises PropertyChanged when set. InitNew returns a
 * fresh instance.
 */
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class PadsNailingConfiguration : NailingSettingInline
    {
        private  double _incrementalNailingSpacing;
        public  double IncrementalNailingSpacing
        {
            get
            {
                return _incrementalNailingSpacing;
            }
            set
            {
                _incrementalNailingSpacing = value;
                OnPropertyChanged(nameof(IncrementalNailingSpacing));
            }
        }
        public  static PadsNailingConfiguration InitNew()
        {
            return new PadsNailingConfiguration();
        }
    }
}
