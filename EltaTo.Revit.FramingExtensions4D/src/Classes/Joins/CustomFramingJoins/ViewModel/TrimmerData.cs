/*
 * Observable holder of a trimmer type that defaults to BottomFrameToHeader. It has two
 * notification paths: the PropertyChanged event, raised on every set, and the TrimmerDataChanged
 * action, invoked only when the value actually changes. ItemInJoinVm also invokes that action when
 * its selection changes.
 */
using EltaTo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class TrimmerData : INotifyPropertyChanged
    {
        public TrimmerData()
        {
        }

        /// <summary>
        /// A public delegate field, not an event, so any holder can assign or invoke it. It is
        /// excluded from XML serialization.
        /// </summary>
        [XmlIgnore]
        public Action TrimmerDataChanged;
        private TrimmerType _trimmerType = TrimmerType.BottomFrameToHeader;

        public TrimmerType TrimmerType
        {
            get => _trimmerType;
            set
            {
                var old = _trimmerType;
                _trimmerType = value;
                // Only a real change invokes TrimmerDataChanged. PropertyChanged is raised even
                // when the same value is assigned again, and CallerMemberName fills in
                // "TrimmerType".
                if(old != value)
                {
                    TrimmerDataChanged?.Invoke();
                }
                OnPropertyChanged();
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
