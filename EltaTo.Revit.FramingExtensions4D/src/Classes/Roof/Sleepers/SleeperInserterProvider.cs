/*
 * Builds a SleeperInserter wired for sleeper placement. The host comes from SleeperHostProvider
 * and the configuration from RafterInsertionConfigWithIndexBySelectionProvider, which is given the
 * stored caption. The element type, parameters, insertion info and persistence schema come from
 * the sleeper-specific providers.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.RafterSymbolProviderByCinfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Providers;
using EltaTo.SplitExtentions.Models;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers
{
    public class SleeperInserterProvider : IProvider<SleeperInserter>
    {
        private DocumentContainer _docH;
        private string _formCaption;

        public SleeperInserterProvider(DocumentContainer docH, string formCaption)
        {
            _docH = docH;
            _formCaption = formCaption;
        }
        /// <summary>
        /// Each call creates a new inserter with new provider instances.
        /// </summary>
        public SleeperInserter Provide()
        {
            return new SleeperInserter(_docH, new SleeperHostProvider(_docH), new RafterInsertionConfigWithIndexBySelectionProvider(_docH, _formCaption, null), new RafterSymbolProvider(_docH, RoofBeamType.Sleeper), new SleeperParametersProvider(_docH), new SleeperInsertionInfoFromDataProvider(), new SleeperPersistanceSchemaProvider());
        }
    }
}
