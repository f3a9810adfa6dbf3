using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection
{
    /// <summary>
    /// Lets the user pick one of the hip/valley configurations of the given repository (of the
    /// document's frame layer configurations when none is given) for an insertion.
    /// </summary>
    public class RafterInsertionConfigBySelectionProvider : IProvider<RafterInsertionConfig>
    {
        private readonly DocumentContainer _docH;
        private readonly string _formCaption;
        private readonly HipValleyConfigRepository _hipValleyConfigRepository;

        public RafterInsertionConfigBySelectionProvider(DocumentContainer docH, string formCaption,
            HipValleyConfigRepository hipValleyConfigRepository = null)
        {
            _docH = docH;
            _formCaption = formCaption;
            _hipValleyConfigRepository = hipValleyConfigRepository;
        }

        /// <summary>Null when the user cancels.</summary>
        public RafterInsertionConfig Provide()
        {
            var repository = _hipValleyConfigRepository ?? HipValleyConfigRepository.GetRepository(_docH.Doc, FrameLayerType.Frame);
            return new HipValleyConfigSelectionProvider(_formCaption, repository).Provide();
        }
    }
}
