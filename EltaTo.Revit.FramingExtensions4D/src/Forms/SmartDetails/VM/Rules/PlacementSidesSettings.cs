using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// Sides of the host on which one rule places details; each side becomes a rule of its own
    /// when the rules are expanded.
    /// </summary>
    public class PlacementSidesSettings : BindableBase
    {
        List<Location> _placementSides;
        Location? _defaultLocation;

        public PlacementSidesSettings()
        {
        }

        public PlacementSidesSettings(Location defaultLocation)
        {
            _defaultLocation = defaultLocation;
        }

        /// <summary>
        /// Created on first read, holding the default side when one was given.
        /// </summary>
        public List<Location> PlacementSides
        {
            get
            {
                if (_placementSides == null)
                {
                    _placementSides = _defaultLocation.HasValue ? new List<Location> { _defaultLocation.Value } : new List<Location>();
                }
                return _placementSides;
            }
            set { SetProperty(ref _placementSides, value); }
        }
    }
}
