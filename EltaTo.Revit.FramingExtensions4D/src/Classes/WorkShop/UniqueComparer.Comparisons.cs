using System;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    public static partial class UniqueComparer
    {
        /// <summary>
        /// The comparer of two items of a configuration; the document is not needed to tell them
        /// apart and may be null.
        /// </summary>
        public static Func<IViewConfigItem, IViewConfigItem, Document, bool> GetComparer()
        {
            return (x, y, doc) => IsEqual(x, y);
        }

        public static bool IsEqual(IViewConfigItem x, IViewConfigItem y)
        {
            return x != null && y != null && Equals(GetKey(x), GetKey(y));
        }

        /// <summary>
        /// True when the view was made from an item equal to the given one; a view with no
        /// persisted view info matches nothing.
        /// </summary>
        public static bool IsEqual(IViewConfigItem item, View view)
        {
            return item != null && Equals(GetKey(item), GetKey(view));
        }

        /// <summary>
        /// True when both views were made from equal items.
        /// </summary>
        public static bool IsEqual(View x, View y)
        {
            var keyX = GetKey(x);
            return keyX != null && Equals(keyX, GetKey(y));
        }

        /// <summary>
        /// True when both views carry assembly view info for the same kind of view and framed layer
        /// and were made from equal items.
        /// </summary>
        public static bool IsEqualExtendedData(View x, View y)
        {
            var infoX = AssemblyViewInfo.GetPersisted(x);
            var infoY = AssemblyViewInfo.GetPersisted(y);
            if (infoX == null || infoY == null)
                return false;
            return infoX.AssemblyViewConfigItem != null && Equals(GetKey(x), GetKey(y));
        }

        /// <summary>
        /// True for an item that is not a sheet item, or a sheet item whose sheet numbers have
        /// neither prefix nor postfix.
        /// </summary>
        public static bool IsSheetNumberPrefixAndPostfixEmpty(AssemblyViewConfigItem item)
        {
            var sheetItem = item as AssemblyViewSheetConfigItem;
            return sheetItem == null || (string.IsNullOrEmpty(sheetItem.SheetNumberPrefix) && string.IsNullOrEmpty(sheetItem.SheetNumberPostfix));
        }

        /// <summary>
        /// True for an item with no view template whose sheet numbers have neither prefix nor
        /// postfix.
        /// </summary>
        public static bool IsNoTemplateAndSheetNumberPrefixAndPostfixEmpty(AssemblyViewConfigItem item)
        {
            return (item.ViewTemplate == null || item.ViewTemplate.ViewTemplateId == ElementId.InvalidElementId) &&
                   IsSheetNumberPrefixAndPostfixEmpty(item);
        }

        private static Tuple<RevitAssemblyViewType, FrameLayerType, AssemblyViewViewNumberId> GetKey(IViewConfigItem item)
        {
            return Tuple.Create(item.AssemblieViewType, item.LayerType, item.ViewNumber);
        }

        /// <summary>
        /// The kind, framed layer and number of the item a view was made from, read from its
        /// persisted assembly or smart view info; null for a view without either.
        /// </summary>
        private static Tuple<RevitAssemblyViewType, FrameLayerType, AssemblyViewViewNumberId> GetKey(View view)
        {
            if (view == null)
                return null;
            var info = AssemblyViewInfo.GetPersisted(view);
            if (info?.AssemblyViewConfigItem != null)
                return Tuple.Create(info.AssemblieViewType, info.LayerType, info.AssemblyViewConfigItem.ViewNumber);

            var smartInfo = SmartViewInfo<SmartViewConfigItem>.GetPersisted(view);
            return smartInfo?.SmartViewConfigItem == null ? null : GetKey(smartInfo.SmartViewConfigItem);
        }
    }
}
