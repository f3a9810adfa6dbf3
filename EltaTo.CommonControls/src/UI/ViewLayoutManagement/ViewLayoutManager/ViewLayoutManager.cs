/*
 * Steps a thumbnail view's item size between 40 and 150 in increments of 5 and keeps the view
 * layout type in step with that size. All of this goes through the view model in ViewLayoutVM,
 * which must be set before the other calls.
 */
using System.Linq;
using System.Windows.Forms;

namespace EltaTo.CommonControls.UI.ViewLayoutManagement.ViewLayoutManager
{
    public class ViewLayoutManager : IViewLayoutManager
    {
        private const int MinItemSize = 40;
        private const int MaxItemSize = 150;
        private const int ZoomStep = 5;

        private IViewLayoutViewModel _viewLayoutVM;

        public IViewLayoutViewModel ViewLayoutVM { get => _viewLayoutVM; set => _viewLayoutVM = value; }

        public bool IsControlDown()
        {
            return (Control.ModifierKeys & Keys.Control) == Keys.Control;
        }

        /// <summary>
        /// Width and height both take the size stored for the layout, if one exists.
        /// </summary>
        public void SetViewType(ViewLayout viewType)
        {
            _viewLayoutVM.ViewType = viewType;

            if (_viewLayoutVM.ViewLayoutSize.TryGetValue(viewType, out var width))
            {
                _viewLayoutVM.ZoomValueWidth = _viewLayoutVM.ZoomValueHeight = width;
            }
        }

        //установка значения для клавиши ZoomIn
        public void ZoomIn()
        {
            // Example: at 145 the size becomes 150, and further ZoomIn calls do nothing. Leaving
            // Details switches to MediumThumbnails, and landing exactly on a stored layout size
            // selects the first layout with that size.
            if (_viewLayoutVM.ZoomValueWidth < MaxItemSize && _viewLayoutVM.ZoomValueWidth >= MinItemSize)
            {
                _viewLayoutVM.ZoomValueWidth += ZoomStep;
                _viewLayoutVM.ZoomValueHeight += ZoomStep;


                if (_viewLayoutVM.ViewType == ViewLayout.Details)
                {
                    _viewLayoutVM.ViewType = ViewLayout.MediumThumbnails;
                }


                if (_viewLayoutVM.ViewLayoutSize.Where(x => x.Value == _viewLayoutVM.ZoomValueWidth).Any())
                {
                    _viewLayoutVM.ViewType =
                        _viewLayoutVM.ViewLayoutSize.Where(x => x.Value == _viewLayoutVM.ZoomValueWidth).FirstOrDefault()
                            .Key;
                }
            }
        }

        //установка значения для клавиши ZoomOut
        public void ZoomOut()
        {
            // Example: at 45 the size drops to 40, and the check below then switches to Details. A
            // size that matches a stored layout selects that layout first.
            if (_viewLayoutVM.ZoomValueWidth <= MaxItemSize && _viewLayoutVM.ZoomValueWidth > MinItemSize)
            {
                _viewLayoutVM.ZoomValueWidth -= ZoomStep;
                _viewLayoutVM.ZoomValueHeight -= ZoomStep;


                if (_viewLayoutVM.ViewLayoutSize.Where(x => x.Value == _viewLayoutVM.ZoomValueWidth).Any())
                {
                    _viewLayoutVM.ViewType =
                        _viewLayoutVM.ViewLayoutSize.Where(x => x.Value == _viewLayoutVM.ZoomValueWidth).FirstOrDefault()
                            .Key;
                }
            }

            if (_viewLayoutVM.ZoomValueWidth <= MinItemSize && _viewLayoutVM.ViewType != ViewLayout.Details)
            {
                _viewLayoutVM.ViewType = ViewLayout.Details;
            }
        }
    }
}
