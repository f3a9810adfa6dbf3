/*
 * Adds a studs filter to the X-axis nailing settings it inherits. The getter creates an empty
 * MembersFilter when the field is null, so callers and bindings always get an object that can open
 * the filter dialog.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class PlatesToStudsNailingConfiguration : NailingSettingsXAxis
    {
        private MembersFilter _studsFilter = new MembersFilter();

        public MembersFilter StudsFilter
        {
            get
            {
                if (_studsFilter == null)
                {
                    _studsFilter = new MembersFilter();                  
                }
                return _studsFilter;
            }
            set
            {
                _studsFilter = value;
            }
        }
    }
}
