/*
 * Holds a list of connection directions for a rule, created lazily on first read: it starts with
 * the default direction when one was given to the constructor, otherwise empty.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using System.Collections.Generic;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public class ConnectionDirections: BindableBase
    {
        List<ConnectionDirection> _directions;
        /// <summary>
        /// Nullable so the parameterless constructor means "no default direction".
        /// </summary>
        ConnectionDirection? _defaultLocation;

        public ConnectionDirections()
        {
        }
        public ConnectionDirections(ConnectionDirection defaultLocation)
        {
            this._defaultLocation = defaultLocation;
        }

        public List<ConnectionDirection> Directions
        {
            get
            {
                // The default is applied only if no list was assigned before the first read;
                // assigning null makes the next read build a fresh list. The lazy creation itself
                // raises no change notification.
                if(_directions==null)
                {
                    if(_defaultLocation.HasValue)
                    {
                        _directions = new List<ConnectionDirection> { _defaultLocation.Value };
                    }
                    else
                    {
                        _directions = new List<ConnectionDirection>();
                    }
                    
                }
                return _directions;
            }
            set { SetProperty(ref _directions, value); }
        }
    }
}
