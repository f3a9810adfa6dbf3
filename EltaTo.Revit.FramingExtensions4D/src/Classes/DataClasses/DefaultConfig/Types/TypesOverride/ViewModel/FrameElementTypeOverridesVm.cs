using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Autodesk.Revit.DB.Structure;
using EltaTo.Common.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Extensions.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel
{
    // Each type is an Element that will be replaced in a group
    public class FrameElementTypeOverridesVm : SimpleModelWrapper<FrameElementTypeOverrides<PersistableElement>>
    {
        private ICommand _newCommand;
        private ICommand _deleteCommand;
        private Visibility _activeVisibility;

        /// <summary>
        /// The vmProvider turns each replacement model into its row view model and is also used for
        /// rows added later.
        /// </summary>
        public FrameElementTypeOverridesVm(FrameElementTypeOverrides<PersistableElement> model, 
            Func<TypeAndPrecondition<PersistableElement>, TypeAndPreconditionsVm> vmProvider
        ) : base(model)
        {
            Overrides = new VmCollection<TypeAndPreconditionsVm, TypeAndPrecondition<PersistableElement>>(model?.Overrides, vmProvider);
        }

        public bool Active { get => GetValue<bool>(); set => SetValue(value); }

        public string FrameElementTypeCaption
        {
            // Caption is always resolved as wood, whatever material the project uses.
            get { return StudTypeUtilities.GetEnumName(Model.FrameElementType, ConfigurationType.Wood, StructuralMaterialType.Wood); }

        }

        // UI does not enable extemely fast property binding for switchin visibility like Active above,
        // so there are special properties for doubleSwitch visibility bound in xaml
        public Visibility ActiveVisibility
        {
            get => _activeVisibility;
            set 
            { 
                _activeVisibility = value; 
                OnPropertyChanged(nameof(ActiveVisibility));
            }
        }

        // Collection of TypeA/TypeB replacements
        public VmCollection<TypeAndPreconditionsVm, TypeAndPrecondition<PersistableElement>> Overrides { get; private set; }
       
        // Command for adding new combination Family A / Family B
        public ICommand NewCommand
        {
            get
            {
                if (_newCommand == null)
                {
                    _newCommand = new RelayCommandWithRS(param => New());
                }
                return _newCommand;
            }
        }

        // Remove current combination
        public ICommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new RelayCommandWithRS(Delete, CanDeleteItem);
                }
                return _deleteCommand;
            }
        }

        // Add new combination
        public void New()
        {
            // The new row is an XML deep copy of the first row, so editing it never changes the
            // first row. With no rows the copy source is null.
            var newElement = ObjectCopier.CloneXML(Overrides.FirstOrDefault()?.Model);
            Overrides.AddForModel(newElement);
        }

        // remove combination Family A / Family B
        // currently selected in a DataGrid
        public void Delete(object param)
        {
            // Only the first selected row is removed, even if several are selected.
            var selected = Overrides.FirstOrDefault(x=>x.IsSelectedInUi);
            if (selected != null)
            {
                Overrides.Remove(selected);
            }
        }

        /// <summary>
        /// Deleting needs a selection and at least two rows, so the last row can never be deleted
        /// and New always has a row to copy.
        /// </summary>
        public bool CanDeleteItem(object param)
        {
            return Overrides.Any(x => x.IsSelectedInUi) && Overrides.Count > 1;
        }
    }
}
