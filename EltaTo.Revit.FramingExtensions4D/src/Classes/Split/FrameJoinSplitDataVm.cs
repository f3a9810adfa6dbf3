/*
 * Wraps a FrameJoinSplitData model for WPF binding, reading and writing its split settings
 * straight through to the model. Setting SplitType or SplitAtStudPossition raises a change notice
 * for IsBuildInPlaceEnabled, because that flag is computed from both.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using EltaTo.Wpf.Extensions.Base;
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split
{
    public class FrameJoinSplitDataVm : BindableBase
    {
        private FrameJoinSplitData _model;
        private readonly bool _isTJoin;

        public FrameJoinSplitDataVm(FrameJoinSplitData model, bool isTJoin)
        {
            this._isTJoin = isTJoin;
            this._model = model;
        }
        /// <summary>
        /// Swapping Model changes the object that every other property reads and writes, but no
        /// change notice is raised for it.
        /// </summary>
        public FrameJoinSplitData Model { get { return this._model; } set { this._model = value; } }
        /// <summary>
        /// Hidden rather than Collapsed keeps the column's layout space for T-joins.
        /// </summary>
        public Visibility SplitTypeVisibility { get { if(this._isTJoin) { return Visibility.Hidden; } else { return Visibility.Visible; } } }
        public SplitMode SplitType { get { return this._model.SplitType; } set { this._model.SplitType = value; OnPropertyChanged("IsBuildInPlaceEnabled"); } }
        public LengthenShortenByConnectedLayerWidth LengthenShortenByConnectedLayer { get { return this._model.LengthenShortenByConnectedLayer; } set { this._model.LengthenShortenByConnectedLayer = value; } }
        public int SplitAtStudPossition { get { return this._model.SplitAtStudPossition; } set { this._model.SplitAtStudPossition = value; OnPropertyChanged("IsBuildInPlaceEnabled"); } }
        /// <summary>
        /// True only when a stud position is set and the mode is Split: position 3 with
        /// SplitMode.Split gives true, while position 0 gives false whatever the mode.
        /// </summary>
        public bool IsBuildInPlaceEnabled { get { return this._model.SplitAtStudPossition != 0 && this._model.SplitType == SplitMode.Split; } }
    }
}
