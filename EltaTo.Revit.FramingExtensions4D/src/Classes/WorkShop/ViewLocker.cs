using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// Locks or unlocks the orientation of the 3D views made for assemblies.
    /// </summary>
    public class ViewLocker
    {
        /// <summary>
        /// A view that is already as asked, or no view, is left alone.
        /// </summary>
        public void Set3DViewLock(View3D view, bool lockView)
        {
            if (view == null || view.IsLocked == lockView)
                return;

            if (lockView)
                view.SaveOrientationAndLock();
            else
                view.Unlock();
        }
    }
}
