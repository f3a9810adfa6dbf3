/*
 * Keeps one SmartDetailsCacheControllerInstance per Revit model in a static map shared by the
 * whole process. The instance is created on the first Get for that model and returned on later
 * calls. ClearCache replaces the map, so the next Get builds a fresh instance. A null document
 * returns null and adds nothing.
 */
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
            // cache. Unsaved models are keyed by their title instead.
            var key = GetKey(doc);
            if (_documentToTypesCacheMap.ContainsKey(key))
            {
                return _documentToTypesCacheMap[key];
            }

            var newCache = new SmartDetailsCacheControllerInstance(doc);
            _documentToTypesCacheMap.Add(key, newCache);
            return newCache;
        }

        return null;
    }

    private static string GetKey(Document doc)
    {
        // Example: two unsaved models both titled Project1 map to the key unsaved:project1 and so
        // share one cache.
        return string.IsNullOrEmpty(doc.PathName)
            ? "unsaved:" + doc.Title.ToLower()
            : doc.PathName.ToLower();
    }

    public static void ClearCache()
    {
        _documentToTypesCacheMap = new Dictionary<string, SmartDetailsCacheControllerInstance>();
    }
}
