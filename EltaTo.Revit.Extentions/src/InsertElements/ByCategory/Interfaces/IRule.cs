using System.Collections.Generic;

namespace EltaTo.Revit.Extentions.InsertElements.ByCategory.Interfaces
{
    /// <summary>
    /// To be implemented by any rule to be executed by the selected category
    /// The execution levels will be dependednt on the level of element to be split based on the requested rule
    /// </summary>
    public interface IRule
    {
        /// <summary>
        /// Using the prerequsite data will fill the method with the values needed for the rule execution
        /// </summary>
        /// <param name="elementInfo4Symbol"></param>
        /// <param name="relatedElements"></param>
        /// <returns></returns>
        IRule Init(EltaTo.ElementExtentions.ElementInfoCS elementInfo4Symbol, List<EltaTo.ElementExtentions.ElementInfoCS> relatedElements);

        /// <summary>
        /// The logic to be executed implemneted in the rule to be implemented
        /// </summary>
        bool Execute();
    }
}
