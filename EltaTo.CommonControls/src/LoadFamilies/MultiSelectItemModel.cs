/*
 * A row of the load dialog. It adds a display name, the catalog's bucket id and a read-only flag
 * for each of the two columns to SelectItemModel, and each of these raises PropertyChanged when
 * set. [XmlIgnore] keeps all four out of XML serialization.
 */
using System.Xml.Serialization;

namespace EltaTo.CommonControls.LoadFamilies
{
    public class MultiSelectItemModel<T> : SelectItemModel<T>
    {
        private string _displayName;
        private string _bucketId;
        private bool _isLoadReadOnly;
        private bool _isLoadFromWebReadOnly;

        public MultiSelectItemModel()
        {
        }

        /// <summary>
        /// Appended to the service URL to fetch a catalog's files; it stays empty for rows built
        /// from local folders alone.
        /// </summary>
        [XmlIgnore]
        public virtual string BucketId
        {
            get => _bucketId;
            set
            {
                _bucketId = value;
                OnPropertyChanged(nameof(BucketId));
            }
        }

        [XmlIgnore]
        public virtual string DisplayName
        {
            get => _displayName;
            set
            {
                _displayName = value;
                OnPropertyChanged(nameof(DisplayName));
            }
        }

        [XmlIgnore]
        public bool IsLoadReadOnly
        {
            get => _isLoadReadOnly;
            set
            {
                _isLoadReadOnly = value;
                OnPropertyChanged(nameof(IsLoadReadOnly));
            }
        }
        [XmlIgnore]
        public bool IsLoadFromWebReadOnly
        {
            get => _isLoadFromWebReadOnly;
            set
            {
                _isLoadFromWebReadOnly = value;
                OnPropertyChanged(nameof(IsLoadFromWebReadOnly));
            }
        }

        /// <summary>
        /// The base constructor has already applied the flags and they are applied again here. Each
        /// selection setter clears the other one, so passing both as true ends with only
        /// IsSelectedWebLoad set.
        /// </summary>
        public MultiSelectItemModel(bool isSelectedLoad, bool isLoadReadOnly, bool isSelectedWebLoad, bool isLoadFromWebReadOnly,
            string displayName, T item, string bucketId = "") : base(item, isSelectedLoad, isSelectedWebLoad)
        {
            IsSelectedLoad = isSelectedLoad;
            IsLoadReadOnly = isLoadReadOnly;
            IsSelectedWebLoad = isSelectedWebLoad;
            IsLoadFromWebReadOnly = isLoadFromWebReadOnly;
            DisplayName = displayName;
            BucketId = bucketId;
        }

        /// <summary>
        /// The ref parameters are only read, never assigned. The read-only flags keep their default
        /// of false.
        /// </summary>
        public MultiSelectItemModel(ref bool isSelectedLoad, ref bool isSelectedWebLoad,
                                string displayName, T item, string bucketId = "") : base(item, isSelectedLoad, isSelectedWebLoad)
        {
            IsSelectedLoad = isSelectedLoad;
            IsSelectedWebLoad = isSelectedWebLoad;
            DisplayName = displayName;
            BucketId = bucketId;
        }
    }
}
