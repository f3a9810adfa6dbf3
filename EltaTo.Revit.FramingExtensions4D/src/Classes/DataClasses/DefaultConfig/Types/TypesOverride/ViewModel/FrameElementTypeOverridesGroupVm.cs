using System;
using System.Windows;
using EltaTo.Common.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using EltaTo.Wpf.Extensions.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel
{
    // Classes for configuration override. Below are different levels of hierarchy.
    // FrameElementTypeOverridesGroupVm: top level. Holds different grou for different construction types (wall, window).
    //  - FrameElementTypeOverridesVm: each group block contains Element overrides.
    //      - TypeAndPreconditionsVm: Holds replacements for each group
    public class FrameElementTypeOverridesGroupVm : SimpleModelWrapper<FrameElementTypeOverridesGroup<PersistableElement>>
    {
        // Group collection for configuratino
        public VmCollection<FrameElementTypeOverridesVm, FrameElementTypeOverrides<PersistableElement>> Overrides { get; private set; }

        /// <summary>
        /// The vmProvider is passed down unchanged so every nested replacement row is built the
        /// same way at all levels.
        /// </summary>
        public FrameElementTypeOverridesGroupVm(FrameElementTypeOverridesGroup<PersistableElement> model,
            Func<TypeAndPrecondition<PersistableElement>, TypeAndPreconditionsVm> vmProvider,
            Visibility activeVisibility
        ) : base(model)
        {
            // A null model passes a null source here; what VmCollection does with that is up to
            // VmCollection.
            Overrides = new VmCollection<FrameElementTypeOverridesVm, 
                FrameElementTypeOverrides<PersistableElement>>(model?.Overrides, itemModel =>
            {
                // The visibility is copied once at construction, so changing it later on this
                // group does not reach existing children.
                return new FrameElementTypeOverridesVm(itemModel, vmProvider){ActiveVisibility = activeVisibility};
            });
        }

        // does this container should hold or hide its content
        public bool Active { get => GetValue<bool>(); set => SetValue(value);}
    }
}
