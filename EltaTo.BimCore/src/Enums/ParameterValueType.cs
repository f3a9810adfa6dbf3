using System.ComponentModel;

namespace EltaTo.BimCore.Enums
{
    #region "ParameterValueType"
	/// <summary>
	/// Represents parameter value type which is one to one related to the
	/// class name of the ParamInfo class (i.e. ParamInfoEnumCnv etc) which processes data in a certan way.
    ///  This is kind of duplication of ParamInfo types...
	/// Used when new ParamInfo type has been designed for a particular ParameterValueType.
	/// (eg. a particular structural Revit parameter has not been taken care of)
	/// The problem is the name of the class includes alias type name (like ParamInfoEnumCnp) not the
	/// real type name (like ParamInfoEnumCnv)
	/// ParameterValueType is required each time
	/// the new ParamInfo Enum derivative is designed and all the related code changes is applied
	/// </summary>
	public enum ParameterValueType
	{
        /// <summary>
        /// The Description texts are display labels for the value kinds.
        /// </summary>
        [Description("N/A")]
        NotDefined,

        /// <summary>
        /// The integer form of an enum value as stored in the model.
        /// </summary>
        [Description("Enumeration value stored as int")]
        EnumerationAsInt,   // ParamInfoEnumCnv : ParamInfoEnum<T>

        /// <summary>
        /// The enum value stored as its description text.
        /// </summary>
        [Description("Enumeration value stored as string")]
        EnumerationAsDescription, // ParamInfoEnumCnp : ParamInfoEnum<T>

        [Description("String value")]
        String, // ParamInfoString : ParamInfo

        [Description("Double value stored as double with a conversion possibility")]
        Double, // Double : StringBase

        /// <summary>
        /// The floor of a double, so 2.9 is stored as 2.
        /// </summary>
        [Description("Integer, floor of double value stored as int with a conversion possibility")]
        Integer, // Integer : Double

        [Description("Yes/No value")]
        Boolean, // ParamInfoYesNo : ParamInfo

        [Description("Id of an element as an ElementId type")]
        ElementId
    }

    #endregion
}
