using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    /// <summary>
    /// Values that a placed member (a nogging, a brace) takes from the members it belongs to: the
    /// shared values of a stud type or of the member it is joined to, and its side in the frame.
    /// </summary>
    public static class NoggingUpdaterUtils
    {
        /// <summary>
        /// Gives the element the shared values of the symbol; where an instance of it is given,
        /// the instance's own values win over the symbol's.
        /// </summary>
        public static void CopyParameters(FamilySymbol symbol, FamilyInstance instance, FamilyInstance element)
        {
            CopyValues(symbol, element);
            CopyValues(instance, element);
        }

        /// <summary>
        /// Gives the element the shared values of the member it is joined to (those win over the
        /// values it held).
        /// </summary>
        public static void CopyParameterFromJoinedElement(FamilyInstance element, FamilyInstance joined)
        {
            CopyValues(joined, element);
        }

        /// <summary>
        /// Marks the member as standing on the frame's external side.
        /// </summary>
        public static void SetIsExternal(FamilyInstance element, bool value)
        {
            element.SetParameterValue(GLOBAL_PARAMETERS.External, value);
        }

        /// <summary>
        /// Marks the member as standing on the frame's internal side.
        /// </summary>
        public static void SetIsInternal(FamilyInstance element, bool value)
        {
            element.SetParameterValue(GLOBAL_PARAMETERS.Internal, value);
        }

        private static void CopyValues(Element source, Element target)
        {
            if (source == null || target == null)
            {
                return;
            }

            IEnumerable<Parameter> values = source.GetOrderedParameters()
                .Where(x => x.IsShared && x.HasValue && x.UserModifiable);
            foreach (Parameter value in values)
            {
                Parameter parameter = target.get_Parameter(value.GUID);
                if (parameter == null || parameter.IsReadOnly || parameter.StorageType != value.StorageType)
                {
                    continue;
                }

                switch (value.StorageType)
                {
                    case StorageType.Double:
                        parameter.Set(value.AsDouble());
                        break;
                    case StorageType.Integer:
                        parameter.Set(value.AsInteger());
                        break;
                    case StorageType.String:
                        parameter.Set(value.AsString());
                        break;
                    case StorageType.ElementId:
                        parameter.Set(value.AsElementId());
                        break;
                }
            }
        }
    }
}
