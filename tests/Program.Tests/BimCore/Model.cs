using Autodesk.Revit.DB;
using EltaTo.BimCore.Enums;
using EltaTo.BimCore.Models.Parameters;
using EltaTo.BimCore.Services.Parameters.ValueProviders;

namespace Program.Tests.BimCore
{
    /// <summary>
    /// Elements with parameters in a stand-in document, and parameter infos made from them the way
    /// the add-ins describe a parameter they found on an element.
    /// </summary>
    public static class Model
    {
        /// <summary>
        /// Creates an element, adds one parameter under a fresh definition with the given name and
        /// sets its value.
        /// </summary>
        public static Element ElementWith(Document doc, string name, StorageType storageType, object value)
        {
            var e = new Element(doc);
            AddParameter(e, new InternalDefinition(name, null), storageType, value);
            return e;
        }

        public static Parameter AddParameter(Element e, Definition definition, StorageType storageType, object value)
        {
            var p = e.AddParameter(definition, storageType);
            // The runtime type of value picks the Set overload; any other type, including null,
            // leaves the parameter unset.
            switch (value)
            {
                case double d: p.Set(d); break;
                case int i: p.Set(i); break;
                case string s: p.Set(s); break;
            }

            return p;
        }

        /// <summary>
        /// Generic so a caller can pass a subclass such as ParamInfoEnum and keep what it already
        /// holds; the same instance is filled in and returned.
        /// </summary>
        public static ParamInfo ParamInfoOf<T>(T pi, Parameter p, string uid, ParameterSource source = ParameterSource.Instance)
            where T : ParamInfo
        {
            pi.Uid = uid;
            pi.Name = p.Definition.Name;
            pi.Source = source;
            pi.P = p;
            pi.ParamStorageType = p.StorageType;
            // The value provider is made from this parameter, so reads and writes through the info
            // go to the element passed in at call time.
            pi.ParameterProvider = ParameterValueProviderFactory.Create(p);
            return pi;
        }

        public static ParamInfo ParamInfoOf(Parameter p, string uid, ParameterSource source = ParameterSource.Instance)
        {
            // Same as the generic overload with a fresh plain ParamInfo.
            return ParamInfoOf(new ParamInfo(), p, uid, source);
        }
    }
}
