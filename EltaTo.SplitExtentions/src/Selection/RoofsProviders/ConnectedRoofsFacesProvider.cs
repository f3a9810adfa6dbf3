using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.SplitExtentions.Models;

namespace EltaTo.SplitExtentions.Selection.RoofsProviders
{
    /// <summary>
    /// Two roofs that meet, from a top face the user picks on each: each roof is taken with the
    /// face picked on the other, so the edge where the two faces meet is found among the roof's
    /// own faces. Empty when a pick is cancelled or both faces lie on one roof.
    /// </summary>
    public class ConnectedRoofsFacesProvider : IProvider<List<HostSplitM>>
    {
        private readonly DocumentContainer _docH;
        private readonly string _caption;

        public ConnectedRoofsFacesProvider(DocumentContainer docH, string caption)
        {
            _docH = docH;
            _caption = caption;
        }

        public List<HostSplitM> Provide()
        {
            var first = RoofFacePicker.PickFaces(_docH, GetPrompt("messageSelectFirstRoofFace"), true).FirstOrDefault();
            if (first.Roof == null)
            {
                return new List<HostSplitM>();
            }

            var second = RoofFacePicker.PickFaces(_docH, GetPrompt("messageSelectSecondRoofFace"), true).FirstOrDefault();
            if (second.Roof == null || second.Roof.UniqueId == first.Roof.UniqueId)
            {
                return new List<HostSplitM>();
            }

            return new[]
                {
                    HostSplitM.Create(_docH, first.Roof, second.Face, null, null, first.TLinked, ElementUtils.LayerType.Top, hostCanBeSplit: false),
                    HostSplitM.Create(_docH, second.Roof, first.Face, null, null, second.TLinked, ElementUtils.LayerType.Top, hostCanBeSplit: false)
                }
                .Where(x => x != null)
                .ToList();
        }

        private string GetPrompt(string key)
        {
            return string.IsNullOrEmpty(_caption) ? Localization.GetString(key) : _caption + ": " + Localization.GetString(key);
        }
    }
}
