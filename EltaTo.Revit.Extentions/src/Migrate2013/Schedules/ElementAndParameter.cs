/*
 * Holds a Revit element, the id of one of its parameters and a flag that marks that parameter as a
 * total. The properties only read and write these three fields. ExportedScheduleDataParser has
 * only an empty constructor and holds no state.
 */
using Autodesk.Revit.DB;
using EltaTo.ElementExtentions;

namespace EltaTo.Revit.Extentions.Migrate2013.Schedules
{
    public class ElementAndParameter
    {
        private Element element; 
        private ElementId parameterId;
        private bool isTotalParameter;

        public bool IsTotalParameter
        {
            get { return isTotalParameter; }
            set { isTotalParameter = value; }
        }

        public Element Element
        {
            get { return element; }
            set { element = value; }
        }
        public ElementId ParameterId
        {
            get { return parameterId; }
            set { parameterId = value; }
        }

        /// <summary>
        /// The total flag is false unless it is passed in.
        /// </summary>
        public ElementAndParameter(Element element, ElementId parameterId, bool isTotalParameter = false)
        {
            this.element = element;
            this.parameterId = parameterId;
            this.isTotalParameter = isTotalParameter;
        }
    }
    class ExportedScheduleDataParser
    {
        public ExportedScheduleDataParser()
        {

        }
    }
}
