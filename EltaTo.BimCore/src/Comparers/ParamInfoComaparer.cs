/*
 * Param infos count as equal when their own GetHashCode results match; two nulls are equal, while
 * a null and a non-null are not.
 */
using EltaTo.BimCore.Models.Parameters;
using System.Collections.Generic;

namespace EltaTo.BimCore.Comparers
{
	public class ParamInfoComaparer : IEqualityComparer<IParamInfo>
	{    

		public bool Equals(IParamInfo x, IParamInfo y)
		{
            return x?.GetHashCode() == y?.GetHashCode();
		}


		public int GetHashCode(IParamInfo obj)
		{
			return obj.GetHashCode();
		}


	}
}
