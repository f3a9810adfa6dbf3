using Autodesk.Revit.DB;


namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Every call returns a new stud info provider, whatever the element is.
    /// </summary>
    public static class VirtualParameterFactory
    {
        public static IPersistVirtualParameter Create()
        {
            //For the moment the factory simply return one object but if the app is
            //extended to manage other things
            //we should delegate the logic for determing the right provider from the incoming
            //revit element.
            return new StudInfoVirtualParametersProvider();
        }
    }

    public class StudInfoVirtualParametersProvider : IPersistVirtualParameter
    {
        /// <summary>
        /// Hands the element to StudInfo, which stores the virtual stud parameters on it.
        /// </summary>
        public void PersistVirtualParameters(Element element)
        {
            DataClasses.StudInfo.PersistElementParameters(element);
        }
    }
}
