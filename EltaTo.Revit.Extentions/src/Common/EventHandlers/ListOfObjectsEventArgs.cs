/*
 * Event data wrapping a list of objects; the constructor stores the caller's list, not a copy.
 */
using System;
using System.Collections.Generic;

namespace EltaTo.Revit.Extentions.Common.EventHandlers
{

    public class ListOfObjectsEventArgs : EventArgs
    {

        public ListOfObjectsEventArgs(List<object> Objects)
        {
            this.Objects = Objects;
        }

        public List<object> Objects;
    }
}
