/*
 * View model for one type override. It wraps the TypeAndPrecondition model and wraps the model's
 * range in a RangeItemVm fed by the level provider. It also fills a Revit combo-box view model
 * with the given family symbols for the document. FrameElementType and Type are read and written
 * through the wrapper's GetValue and SetValue.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel
{
    using System.Collections.Generic;

    using EltaTo.CommonControls.UI.ItemsSelection;
    using EltaTo.Common.Persistance;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
    using EltaTo.Wpf.Extensions;
    using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
    using EltaTo.Repository;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
    using EltaTo.Common.ValueProviders.Interfaces;
    using EltaTo.Wpf.Extensions.Model;
    using Autodesk.Revit.DB;

    public class TypeAndPreconditionsVm : SimpleModelWrapper<TypeAndPrecondition<PersistableElement>> 
    {
        public TypeAndPreconditionsVm(TypeAndPrecondition<PersistableElement> model
           , IProvider<IEnumerable<Level>> levels
           , List<FamilySymbol> symbols
           , Autodesk.Revit.DB.Document doc                 
           ) : base(model)
        {
            // Built once from the model's current Preconditions. Because the setter is private, a
            // later replacement of model.Preconditions is not picked up here.
            Preconditions = new RangeItemVm(model.Preconditions, levels);
            ComboBoxRevitVMDataContext = new ComboBoxRevitVM();
            ComboBoxRevitVMDataContext.SetItems(symbols, doc);

        }
        /// <summary>
        /// Stored on the view model itself, not through GetValue and SetValue.
        /// </summary>
        public bool IsSelectedInUi { get; set;}
        public StudType FrameElementType
        {
            get { return GetValue<StudType>(); }
            set { SetValue(value); }
        }

        public SerializedTypeByDepth Type 
        {
            get { return GetValue<SerializedTypeByDepth>(); }
            set { SetValue(value); }
        }

        public RangeItemVm Preconditions { get; private set; }

        public ComboBoxRevitVM ComboBoxRevitVMDataContext { get; private set; }
    }
}
