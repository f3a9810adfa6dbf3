using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;

public class TemplateDocumentCaches
{
    private static Dictionary<string, SmartDetailsCacheControllerInstance> _documentToTypesCacheMap =
        new Dictionary<string, SmartDetailsCacheControllerInstance>();

    public static SmartDetailsCacheControllerInstance Get(Document doc)
    {
        if (doc != null)
        {
            if (_documentToTypesCacheMap == null)
            {
                _documentToTypesCacheMap = new Dictionary<string, SmartDetailsCacheControllerInstance>();
            }

            // The key is the lower-cased model path, so paths that differ only by case share one
            // cache. Unsaved models with the same path also share one.
            if (_documentToTypesCacheMap.ContainsKey(doc.PathName.ToLower()))
            {
                return _documentToTypesCacheMap[doc.PathName.ToLower()];
            }

            var newCache = new SmartDetailsCacheControllerInstance(doc);
            _documentToTypesCacheMap.Add(doc.PathName.ToLower(), newCache);
            return newCache;
        }

        return null;
    }

    public static void ClearCache()
    {
        // Replacing the map drops every cached instance at once.
        _documentToTypesCacheMap = new Dictionary<string, SmartDetailsCacheControllerInstance>();
    }
}
