using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.IFC
{
    /// <summary>
    /// The insulation thicknesses taken off inserts read from IFC geometry: project parameters
    /// of the project information, by name.
    /// </summary>
    public static class ConstantsIfc
    {
        public const string PipeInsulationThickness_ParameterName = "Pipe Insulation Thickness";
        public const string DuctInsulationThicknessRound_ParameterName = "Round Duct Insulation Thickness";
        public const string DuctInsulationThicknessRectangular_ParameterName = "Rectangular Duct Insulation Thickness";
        public const string DuctInsulationThicknessOval_ParameterName = "Oval Duct Insulation Thickness";

        public static ParameterSet ParameterSet { get; private set; }

        /// <summary>
        /// Takes the parameters of the document's project information.
        /// </summary>
        public static void InitDefault(Document doc)
        {
            ParameterSet = doc.ProjectInformation.Parameters;
        }

        /// <summary>
        /// The number the parameter of that name holds, in internal units; 0 when the set has no
        /// such number parameter.
        /// </summary>
        public static double GetValueDouble1(this ParameterSet parameters, string name)
        {
            foreach (Parameter parameter in parameters)
            {
                if (parameter.Definition.Name == name && parameter.StorageType == StorageType.Double)
                {
                    return parameter.AsDouble();
                }
            }
            return 0;
        }
    }
}
