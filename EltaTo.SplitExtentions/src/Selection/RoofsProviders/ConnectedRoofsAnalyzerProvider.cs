using System.Collections.Generic;
using System.Linq;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.GeometryAnalyzer.Analyzers;
using EltaTo.SplitExtentions.Models;

namespace EltaTo.SplitExtentions.Selection.RoofsProviders
{
    /// <summary>
    /// The beams of a roof taken with a face of the roof it meets (see
    /// ConnectedRoofsFacesProvider): those on the edges that face shares with the roof's top
    /// faces. Null when they share none.
    /// </summary>
    public class ConnectedRoofsAnalyzerProvider : IValueProvider<HostSplitM, RoofAnalyzer>
    {
        private readonly DocumentContainer _docH;

        public ConnectedRoofsAnalyzerProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public RoofAnalyzer Provide(HostSplitM host)
        {
            if (host?.HostModel?.SelectedFace == null || _docH == null)
            {
                return null;
            }

            var analyzer = new RoofAnalyzer(host.HostModel) { SelectedHostInUiWhichLeadedToFormingThisObject = new List<object> { host } };
            analyzer.AnalyzeSelectedFaceForBeamTypes();
            return analyzer.RoofEdgeBeams.Any() ? analyzer : null;
        }
    }
}
