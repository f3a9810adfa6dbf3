using System.ComponentModel;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// One dimension group of the priority list: whether its dimensions are made, and whether they
    /// are joined with those of the neighbouring groups.
    /// </summary>
    public class DimensionSideAndJoinBetweenItem : INotifyPropertyChanged
    {
        private bool _createDimensions;
        private bool _joinDimensionsBetweenPositions;

        public DimensionElementsInViewPosition Position { get; set; }

        public bool CreateDimensions
        {
            get => _createDimensions;
            set
            {
                _createDimensions = value;
                OnPropertyChanged(nameof(CreateDimensions));
            }
        }

        public bool JoinDimensionsBetweenPositions
        {
            get => _joinDimensionsBetweenPositions;
            set
            {
                _joinDimensionsBetweenPositions = value;
                OnPropertyChanged(nameof(JoinDimensionsBetweenPositions));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
