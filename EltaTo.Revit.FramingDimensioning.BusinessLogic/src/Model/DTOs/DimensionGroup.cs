using System;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>
    /// The dimensions (or text notes, or tags) created together by one run of a configuration,
    /// with the configuration and, when saved with them, the measured elements.
    /// </summary>
    public class DimensionGroup
    {
        public DimensionGroup() : this(Guid.NewGuid())
        {
        }

        public DimensionGroup(Guid id)
        {
            ID = id;
        }

        public Guid ID { get; set; }

        public Guid ConfigID { get; set; }

        public string ConfigName { get; set; }

        /// <summary>
        /// Ids of the dimension, text note or tag elements of the group.
        /// </summary>
        public List<long> Dimensions { get; set; } = new List<long>();

        public List<ElementInDocument> ElementsInDocument { get; set; } = new List<ElementInDocument>();
    }
}
