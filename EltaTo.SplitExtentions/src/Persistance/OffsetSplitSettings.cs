/*
 * Holds the offset setting for the offset split, notifies bound views when it changes, and stores
 * it in a per-unit XML file. The unit constructor sets a metric or imperial default. Save writes
 * to a path chosen by DisplayUnitSystem, and Dupblicate copies the object through XML.
 */
using EltaTo.ElementExtentions;
using EltaTo.Revit.UnitUtilities;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Utilities.SerializationUtils;
using Autodesk.Revit.DB;
using System.ComponentModel;
using System.Xml.Serialization;

namespace EltaTo.SplitExtentions.Persistance
{
    public class OffsetSplitSettings: INotifyPropertyChanged
    {
        /// <summary>
        /// Not stored in XML and not assigned by any code here.
        /// </summary>
        [XmlIgnore]
        public DocumentContainer DocHolder { get; set; }

        [XmlIgnore]
        public DisplayUnit DisplayUnitSystem { get; set; }

        /// <summary>
        /// An instance built by the parameterless constructor, as during deserialisation, starts at
        /// 2 until the file supplies a value.
        /// </summary>
        private double _offset = 2d;
        public double Offset
        {
            get
            {
                return _offset;
            }
            set
            {
                _offset = value;
                OnPropertyChanged("Offset");
            }
        }

        [XmlIgnore]
        private static string _fileName = "OffsetCopySplitSettings.xml";
        [XmlIgnore]
        private static string _generalFolderName = "OffsetCopySplitSettings";

        /// <summary>
        /// Left empty for XML deserialisation; no defaults are applied beyond the field
        /// initialiser.
        /// </summary>
        public OffsetSplitSettings()
        {
            
        }

        public OffsetSplitSettings(DisplayUnit displayUnitSystem)
        {
            this.DisplayUnitSystem = displayUnitSystem;
            this.InitDefaultValues(displayUnitSystem);
        }

        private void InitDefaultValues(DisplayUnit displayUnitSystem)
        {
            InitInputDefaultValues(displayUnitSystem);
        }

        /// <summary>
        /// METRIC converts 600 millimetres with MyUnit.MillimetersToFeet, and IMPERIAL uses 2. Any
        /// other value keeps the field default.
        /// </summary>
        private void InitInputDefaultValues(DisplayUnit displayUnitSystem)
        {
            if (displayUnitSystem == DisplayUnit.METRIC)
            {
                Offset = MyUnit.MillimetersToFeet(600);
            }
            else if (displayUnitSystem == DisplayUnit.IMPERIAL)
            {
                Offset = 2;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// METRIC gives "MetricOffsetCopySplitSettings/OffsetCopySplitSettings.xml". Any unit other
        /// than METRIC or IMPERIAL drops the prefix.
        /// </summary>
        public static string GetFileName(DisplayUnit displayUnitSystem)
        {
            var unitFolder = string.Empty;
            switch (displayUnitSystem)
            {
                case DisplayUnit.METRIC:
                    unitFolder = "Metric";
                    break;
                case DisplayUnit.IMPERIAL:
                    unitFolder = "Imperial";
                    break;
            }

            return unitFolder + _generalFolderName + "/" + _fileName;
        }

        /// <summary>
        /// Uses DisplayUnitSystem, which is set only by the unit constructor or by the caller.
        /// </summary>
        public void Save()
        {
            ApplicationData.SerializeXml(this, GetFileName(DisplayUnitSystem));
        }

        /// <summary>
        /// Copies by an XML round trip, so DocHolder and DisplayUnitSystem are not carried over.
        /// </summary>
        public OffsetSplitSettings Dupblicate()
        {
            return Serializer.DeserializeXml(Serializer.SerializeXml(this), typeof(OffsetSplitSettings), true) as OffsetSplitSettings;
        }
    }
}
