/*
 * IViewLayoutManager zooms, reports Control-key state and sets the view type through an
 * IViewLayoutViewModel. That view model holds the current ViewLayout, zoom width and height, and a
 * size per layout.
 */
using System.Collections.Generic;

namespace EltaTo.CommonControls.UI.ViewLayoutManagement
{
    public interface IViewLayoutManager
    {
        void ZoomIn();
        void ZoomOut();
        bool IsControlDown();
        IViewLayoutViewModel ViewLayoutVM { get; set; }
        void SetViewType(ViewLayout viewType);
    }

    public interface IViewLayoutViewModel
    {
        Dictionary<ViewLayout,int> ViewLayoutSize { get;}
        ViewLayout ViewType { get; set; }
        int ZoomValueWidth { get; set; }
        int ZoomValueHeight { get; set; }
    }
}
