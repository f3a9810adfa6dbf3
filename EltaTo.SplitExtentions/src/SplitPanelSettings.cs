/*
 * Holds panel-splitting options, stores them as XML through ApplicationData, and raises
 * PropertyChanged from every setter so bound views stay current. Open reads the stored file and
 * falls back to a new instance with defaults. Save writes the current state to the same file name.
 */
using EltaTo.SplitExtentions.Enums;
using EltaTo.Utilities.AppDomainUtils;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace EltaTo.SplitExtentions
{
    public class SplitPanelSettings : INotifyPropertyChanged
    {
        [XmlIgnore]
        static string FileName = "SplitPanelSettingsConfig.xml";

        SplitDirection _splitOrientation;
        bool _splitBySegments;
        SplitType _splitByType;
        SpacingType _studSpacingType;
        /// <summary>
        /// The value -1 means Spacing has not been set yet.
        /// </summary>
        double _Spacing = -1;
        double _dGL1 = 2;
        double _dGR1 = 2;
        bool _sameStartEndOffset;

        public SplitDirection SplitOrientation { get => _splitOrientation; set { _splitOrientation = value; OnPropertyChanged(); } }
        public bool SplitBySegments { get => _splitBySegments; set { _splitBySegments = value; OnPropertyChanged(); } }
        public SplitType SplitByType { get => _splitByType; set { _splitByType = value; OnPropertyChanged(); } }
        public SpacingType StudSpacingType { get => _studSpacingType; set { _studSpacingType = value; OnPropertyChanged(); } }
        /// <summary>
        /// On the first read while unset, the getter copies DGL1 into the field without raising
        /// PropertyChanged. For example, the default DGL1 of 2 makes Spacing 2. Later changes to
        /// DGL1 no longer affect Spacing.
        /// </summary>
        public double Spacing { get => _Spacing == -1 ? _Spacing = _dGL1 : _Spacing; set { _Spacing = value; OnPropertyChanged(); } }
        public double DGL1 { get => _dGL1; set { _dGL1 = value; OnPropertyChanged(); } }
        public double DGR1 { get => _dGR1; set { _dGR1 = value; OnPropertyChanged(); } }
        public bool SameStartEndOffset { get => _sameStartEndOffset; set { _sameStartEndOffset = value; OnPropertyChanged(); } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        static public SplitPanelSettings Open()
        {
            var config = ApplicationData.DeserializeXml(typeof(SplitPanelSettings), FileName) as SplitPanelSettings;
            // A null result, including one where the deserialized object is not a
            // SplitPanelSettings, falls back to a new instance with the default field values.
            if (config == null)
            {
                config = new SplitPanelSettings();
            }
            return config;
        }
        public void Save()
        {
            ApplicationData.SerializeXml(this, FileName);
        }

    }
}
