/*
 * Writes a sort-and-mark value back to an element and reports the outcome as Ok, WasNotSet or
 * NoParameter. The parameter is searched for in turn through the SMParameter indexer, then by
 * internal name on the element, then by internal name on its type. DBNull clears the value, and
 * any other value is converted to the parameter's storage type before Set.
 */
using System;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using EltaTo.ElementUtils;
using Autodesk.Revit.DB;
using Microsoft.VisualBasic;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
	public class SMParameterWriter
	{
		public static RenumberSetParameterResult SetParameterValueFromDBValue(Element element, SMParameter param, object value)
		{
			RenumberSetParameterResult result = RenumberSetParameterResult.Ok;

			Parameter p = param[element, true, false, false];

			if (p == null)
			{
				p = element.GetParameter(param.InternalName);

				if (p == null)
				{
					try
					{
						// The type lookup is wrapped in a try block, so a failure there gives
						// NoParameter instead of an exception.
						p = element.GetObjectTypeAsElement().GetParameter(param.InternalName);
					}
					catch (Exception)
					{
					}
				}
			}

			if (p != null)
			{
				bool setParameterResult = false;

				if (Information.IsDBNull(value))
				{
					// DBNull, as produced by GetParameterValueAsDBValue, is written as a null
					// string whatever the storage type.
					setParameterResult = p.Set(Convert.ToString(null));
				}
				else
				{
					// Other storage types, such as ElementId, are never written, so the result
					// stays false and reports WasNotSet.
					switch (p.StorageType)
					{
						case StorageType.Double:
							setParameterResult = p.Set(Convert.ToDouble(value));
							break;
						case StorageType.Integer:
							// Convert.ToInt32 rounds half to even, so 2.5 is stored as 2 and 3.5
							// as 4. Numeric strings are parsed.
							setParameterResult = p.Set(Convert.ToInt32(value));
							break;
						case StorageType.String:
							setParameterResult = p.Set(Convert.ToString(value));
							break;
					}
				}

				result = setParameterResult ? RenumberSetParameterResult.Ok : RenumberSetParameterResult.WasNotSet;
			}
			else
			{
				result = RenumberSetParameterResult.NoParameter;
			}

			return result;
		}
	}
}
