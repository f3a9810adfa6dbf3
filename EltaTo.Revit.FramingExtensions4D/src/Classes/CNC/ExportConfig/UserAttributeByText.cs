/*
 * Maps one Revit parameter name to the name of a CNC attribute that receives its value, and
 * carries a Uid for the mapping.
 */
using Autodesk.Revit.DB;
using EltaTo.Common;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class UserAttributeByText
    {
        public string Uid { get; set; }
        public string SourceParameterName { get; set; }
        public string UserAttributeName { get; set; }
        
        private UserAttributeByText()
        {
            
        }

        private UserAttributeByText(string uid, string sourceParameterName, string userAttributeName)
        {
            Uid = uid;
            SourceParameterName = sourceParameterName;
            UserAttributeName = userAttributeName;
        }

        /// <summary>
        /// Instances are made only through this factory, because both constructors are private.
        /// </summary>
        public static UserAttributeByText Create(string uid, string sourceParameterName, string userAttributeName)
        {
            return new UserAttributeByText(uid, sourceParameterName, userAttributeName);
        }

        /// <summary>
        /// Reads the value of the parameter named SourceParameterName from the element or its type,
        /// as text.
        /// </summary>
        public string GetValue(Element e)
        {
            return ParameterUtilsAc.GetParameterValueInstaceOrTypeAsStringNotNullable(e, SourceParameterName);
        }
    }
}
