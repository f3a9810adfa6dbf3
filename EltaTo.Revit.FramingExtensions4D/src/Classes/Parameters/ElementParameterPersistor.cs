/*
 * Caches parameter values for each element, keyed by the element's UniqueId, so that they can be
 * written back onto the element later. ElementGroupParameterPersistor owns one
 * ElementsParametersMap per element. SetParameterValue records a name and value, but only when
 * GLOBAL_SETTINGS.ENABLE_PARAMETER_CACHE is on. GetParametersMap hands the recorded map back, and
 * WritePersistedParameterValues replays every recorded entry onto the element. SetParameterValue,
 * both WritePersistedParameterValues methods and GetParametersMap swallow exceptions, so a failure
 * in them is silent.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Runtime.Caching;
using System;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections.Generic;
using EltaTo.ElementUtils;

#nullable enable
namespace EltaTo.Revit.FramingExtensions4D.Classes.Parameters
{
    public class ElementGroupParameterPersistor
    {
        /// <summary>
        /// Keyed by Element.UniqueId; each element gets at most one map, created by AddElement or
        /// by the first SetParameterValue call for it.
        /// </summary>
        private Dictionary<string, ElementsParametersMap> _elements = new Dictionary<string, ElementsParametersMap>();
        public ElementGroupParameterPersistor()
        { }

        public void AddElement(Element? element)
        {
            // A null element or one already present is ignored, so an existing map and its
            // recorded values are never replaced.
            if (element != null && !_elements.ContainsKey(element.UniqueId))
            {
                _elements.Add(element.UniqueId, new ElementsParametersMap(element));
            }
        }

        /// <summary>
        /// Sets the parameter value
        /// </summary>
        /// <param name="parameterExistsOnElement">if False, the parameter is marked as not existing on the element</param>
        public void SetParameterValue(Element? element, string name, object value, bool parameterExistsOnElement)
        {
            // With the cache switched off, the call records nothing; values stored earlier stay in
            // place.
            if (GLOBAL_SETTINGS.ENABLE_PARAMETER_CACHE)
            {
                // A null name makes the dictionary inside AddInstanceParameter throw, and the
                // catch below drops that call without a trace.
                try
                {
                    if (element != null)
                    {
                        if (!_elements.ContainsKey(element.UniqueId))
                        {
                            _elements.Add(element.UniqueId, new ElementsParametersMap(element));
                        }
                        // A later call with the same name overwrites the earlier value recorded
                        // for that element.
                        _elements[element.UniqueId].AddInstanceParameter(name, value, parameterExistsOnElement);
                    }
                }
                catch
                {
                    //ignore for now
                }
            }
        }

        internal void WritePersistedParameterValues(Element? element)
        {
            try
            {
                ElementsParametersMap? map;
                // An element with no recorded map is skipped, so calling this for an element never
                // seen does nothing.
                if (element != null && _elements.TryGetValue(element.UniqueId, out map))
                {
                    map.WritePersistedParameterValues(element);
                }
            }
            catch
            {
            }
        }

        public ElementsParametersMap GetParametersMap(Element? element)
        {
            // When the element is null or unknown, the caller gets a new empty map that is not
            // stored, so values added to it are not kept by this persistor.
            ElementsParametersMap map = new ElementsParametersMap();
            try
            {
                if (element != null && _elements.ContainsKey(element.UniqueId))
                {
                    map = _elements[element.UniqueId];
                }
            }
            catch
            { }
            return map;
        }
    }

    public class ElementsParametersMap
    {
        /// <summary>
        /// Maps a parameter name, or a BuiltInParameter member name, to the value to write back.
        /// </summary>
        public Dictionary<string, object?> InstanceParameters = new Dictionary<string, object?>();
        /// <summary>
        /// Holds names recorded with parameterExistsOnElement false; only
        /// IsParameterNonExistingOnElement reads it, and WritePersistedParameterValues still writes
        /// those entries.
        /// </summary>
        private List<string> _parametersNotExistingOnElement = new List<string>();
        private string UniqueId = "";
        public ElementsParametersMap()
        { }

        public ElementsParametersMap(Element? element)
        {
            UniqueId = element.UniqueId;
        }

        public void AddInstanceParameter(string? name, object? value, bool parameterExistsOnElement)
        {
            if (InstanceParameters.ContainsKey(name))
            {
                InstanceParameters[name] = value;
            }
            else
            {
                InstanceParameters.Add(name, value);
            }
            // The mark is only ever added: a later call with true for the same name does not clear
            // it, and repeated false calls add the name again.
            if (!parameterExistsOnElement)
                _parametersNotExistingOnElement.Add(name);
        }

        /// <summary>
        /// Writes the persisted parameter values to the element
        /// </summary>
        internal void WritePersistedParameterValues(Element? element)
        {
            // An exception from any write ends the loop, so the remaining entries are not written,
            // and the exception is swallowed here.
            try
            {
                if (element != null)
                {
                    foreach (var prop in InstanceParameters)
                    {
                        var bltInParameter = BuiltInParameter.INVALID;
                        // A key that Enum.TryParse accepts as a BuiltInParameter is written
                        // through that built-in parameter; any other key is written by parameter
                        // name.
                        if(Enum.TryParse(prop.Key, out bltInParameter))
                        {
                            element.SetParameterValue(bltInParameter, prop.Value);
                        }
                        else
                        {
                            element.SetParameterValue(prop.Key, prop.Value);
                        }
                    }
                }
            }
            catch
            { }
        }
        public object? GetParameter(string name)
        {
            if (InstanceParameters != null && InstanceParameters.ContainsKey(name))
            {
                return InstanceParameters[name];
            }
            // Null both when the name was never recorded and when the recorded value itself was
            // null.
            return null;
        }
        internal bool IsParameterNonExistingOnElement(string parameterName)
        {
            return _parametersNotExistingOnElement.Contains(parameterName);
        }
    }
}
