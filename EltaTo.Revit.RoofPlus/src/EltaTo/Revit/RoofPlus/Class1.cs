/*
 * Declares an empty public class with only a parameterless constructor.
 */
namespace EltaTo.Revit.RoofPlus {
    public class Class1
    {
        public Class1() { }
    }
}
