/*
 * Runs two dialogs in turn. The first is the configuration picker of
 * RafterInsertionConfigBySelectionProvider. The second is a SelectValueWithComboboxAndIndex window
 * whose DataContext is the chosen config, so that window shows and sets values on that same
 * object. The provider keeps no state between calls: each Provide builds a new picker from the
 * stored document container, caption and optional repository.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley;
using EltaTo.Revit.FramingExtensions4D.Forms.Common;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection
{
    /// <summary>
    /// Lets the user pick a configuration as RafterInsertionConfigBySelectionProvider does, then the
    /// index (a whole number) the insertion uses; null when either is cancelled.
    /// </summary>
    public class RafterInsertionConfigWithIndexBySelectionProvider : IProvider<RafterInsertionConfig>
    {
        private readonly DocumentContainer _docH;
        private readonly string _formCaption;
        private readonly HipValleyConfigRepository _hipValleyConfigRepository;

        public RafterInsertionConfigWithIndexBySelectionProvider(DocumentContainer docH, string formCaption,
            HipValleyConfigRepository hipValleyConfigRepository = null)
        {
            _docH = docH;
            _formCaption = formCaption;
            // The repository may be null and is passed to the inner provider exactly as given.
            _hipValleyConfigRepository = hipValleyConfigRepository;
        }

        public RafterInsertionConfig Provide()
        {
            var config = new RafterInsertionConfigBySelectionProvider(_docH, _formCaption, _hipValleyConfigRepository).Provide();
            // If the first picker is cancelled, the method stops here and the second window never
            // opens.
            if (config == null)
            {
                return null;
            }
            var dlg = new SelectValueWithComboboxAndIndex
            {
                Title = _formCaption,
                DataContext = config
            };
            // ShowDialog returns bool?, and only an explicit true keeps the config. A false or
            // null result returns null, even though a config had already been chosen.
            return dlg.ShowDialog() == true ? config : null;
        }
    }
}
