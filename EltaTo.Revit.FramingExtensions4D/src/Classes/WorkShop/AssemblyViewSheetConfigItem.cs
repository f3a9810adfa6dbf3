using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The sheet of an assembly view configuration: made from a sheet template (its view template)
    /// with a title block, which is kept by id, unique id and name so it can be found again in
    /// another project.
    /// </summary>
    public class AssemblyViewSheetConfigItem : AssemblyViewConfigItem
    {
        public AssemblyViewSheetConfigItem()
        {
        }

        public AssemblyViewSheetConfigItem(ViewSheet sheetTemplate, RevitAssemblyViewType viewType, bool createView,
            string viewName, Document doc, FamilySymbol titleBlock = null, bool createFreeView = false)
            : base(viewType, createView, viewName, createFreeView)
        {
            SetDoc(doc);
            if (sheetTemplate != null)
            {
                ViewTemplate = new SmartViews.ViewTemplateConfigItem(viewType, sheetTemplate);
            }

            if (titleBlock != null)
            {
                TitleBlockID = titleBlock.Id.IntOrLong();
                TitleBlockUID = titleBlock.UniqueId;
                TitleBlockName = titleBlock.Name;
            }
        }

        public long TitleBlockID { get; set; } = -1;

        public string TitleBlockUID { get; set; } = "";

        public string TitleBlockName { get; set; } = "";

        private string _sheetNumberPrefix = "";
        private string _sheetNumberPostfix = "";

        /// <summary>
        /// Put before the numbers of the sheets made from this item; sheets of one configuration
        /// made from the same template are told apart by it and the postfix.
        /// </summary>
        public string SheetNumberPrefix
        {
            get { return _sheetNumberPrefix; }
            set
            {
                _sheetNumberPrefix = value;
                OnPropertyChanged("SheetNumberPrefix");
            }
        }

        public string SheetNumberPostfix
        {
            get { return _sheetNumberPostfix; }
            set
            {
                _sheetNumberPostfix = value;
                OnPropertyChanged("SheetNumberPostfix");
            }
        }

        /// <summary>
        /// The title block of the sheet in the document, found by id, then by unique id, then by
        /// name among the document's title blocks; its id, unique id and name are taken over. The
        /// invalid id when none is found.
        /// </summary>
        public ElementId GetTitleBlockId(Document doc)
        {
            var titleBlock = CollectorUtils.GetElement(doc, TitleBlockID) as FamilySymbol;
            if (!IsTitleBlock(titleBlock) && !string.IsNullOrWhiteSpace(TitleBlockUID))
            {
                titleBlock = CollectorUtils.GetElement(doc, TitleBlockUID) as FamilySymbol;
            }

            if (!IsTitleBlock(titleBlock) && !string.IsNullOrWhiteSpace(TitleBlockName))
            {
                titleBlock = FindTitleBlockByName(doc);
            }

            if (!IsTitleBlock(titleBlock))
            {
                return ElementId.InvalidElementId;
            }

            TitleBlockID = titleBlock.Id.IntOrLong();
            TitleBlockUID = titleBlock.UniqueId;
            TitleBlockName = titleBlock.Name;
            return titleBlock.Id;
        }

        private FamilySymbol FindTitleBlockByName(Document doc)
        {
            foreach (var element in new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_TitleBlocks))
            {
                if (element.Name == TitleBlockName)
                {
                    return element as FamilySymbol;
                }
            }

            return null;
        }

        private static bool IsTitleBlock(FamilySymbol symbol)
        {
            return symbol?.Category != null && symbol.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_TitleBlocks;
        }
    }
}
