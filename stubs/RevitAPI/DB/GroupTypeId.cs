// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.GroupTypeId, the identifiers of parameter groups.
namespace Autodesk.Revit.DB
{
    public static class GroupTypeId
    {
        public static ForgeTypeId AdskModelProperties { get; } = new ForgeTypeId("autodesk.parameter.group:adskModelProperties-1.0.0");

        public static ForgeTypeId Data { get; } = new ForgeTypeId("autodesk.parameter.group:data-1.0.0");

        public static ForgeTypeId IdentityData { get; } = new ForgeTypeId("autodesk.parameter.group:identityData-1.0.0");

        public static ForgeTypeId Construction { get; } = new ForgeTypeId("autodesk.parameter.group:construction-1.0.0");
    }
}
