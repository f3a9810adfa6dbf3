/*
 * Builds the list of parameter choices as CustomBuiltinParameterItem entries: a fixed set of
 * CustomBuiltInParameters values, then one entry per shared parameter definition found in the
 * active Revit document. The public Items property reads the document from
 * GLOBAL_SETTINGS.DocumentStatic and hands it to GetItems, which returns the combined list ordered
 * by display name.
 */
using EltaTo.ElementUtils.StorageClasses;
using EltaTo.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;


namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    public static class CustomBuiltinParameterItemUtils
    {
        /// <summary>
        /// Each read builds a new list, so two reads never return the same instance and edits made
        /// to a returned list are not kept.
        /// </summary>
        public static List<CustomBuiltinParameterItem> Items
        {
            get { return GetItems(GLOBAL_SETTINGS.DocumentStatic); }
        }

        private static List<CustomBuiltinParameterItem> GetItems(Autodesk.Revit.DB.Document doc)
        {
            var items = new List<CustomBuiltinParameterItem>()
            {
                new CustomBuiltinParameterItem(CustomBuiltInParameters.UNIFORMAT_CODE),
                new CustomBuiltinParameterItem(CustomBuiltInParameters.UNIFORMAT_DESCRIPTION),
                new CustomBuiltinParameterItem(CustomBuiltInParameters.ALL_MODEL_DESCRIPTION),
                new CustomBuiltinParameterItem(CustomBuiltInParameters.KEYNOTE_PARAM),
                new CustomBuiltinParameterItem(CustomBuiltInParameters.ALL_MODEL_MODEL),
                new CustomBuiltinParameterItem(CustomBuiltInParameters.ALL_MODEL_TYPE_COMMENTS),
                new CustomBuiltinParameterItem(CustomBuiltInParameters.ALL_MODEL_TYPE_MARK),
                new CustomBuiltinParameterItem(CustomBuiltInParameters.DOOR_COST),
                new CustomBuiltinParameterItem(CustomBuiltInParameters.ALL_MODEL_MANUFACTURER),
                new CustomBuiltinParameterItem(CustomBuiltInParameters.ALL_MODEL_URL),
                new CustomBuiltinParameterItem(CustomBuiltInParameters.FamilyName),
                new CustomBuiltinParameterItem(CustomBuiltInParameters.FamilyNameAndType),
                new CustomBuiltinParameterItem(CustomBuiltInParameters.Type),

                new CustomBuiltinParameterItem(CustomBuiltInParameters.INVALID),
                new CustomBuiltinParameterItem(CustomBuiltInParameters.CustomWidthAndHeight),
                new CustomBuiltinParameterItem(CustomBuiltInParameters.CustomWidthAndHeight),
            };

            // With a null document only the fixed entries are returned; shared parameters are
            // added under their definition name.
            if (doc != null)
            {
                var sharedParameterInfoslist = SharedParameterInfo.GetSharedParameterInfoDefinitions(doc, raiseErrorOnDontHaveCategory: false);
                foreach (SharedParameterInfo item in sharedParameterInfoslist)
                {
                    items.Add(new CustomBuiltinParameterItem(item.ParameterDefinition.Name));
                }
            }

            // Sorting runs after the shared parameters are appended, so fixed and document entries
            // end up interleaved alphabetically rather than grouped.
            items = items.OrderBy(x => x.DisplayName).ToList();
            return items;

        }
    }
}
