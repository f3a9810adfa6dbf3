// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.SpecTypeId.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static class SpecTypeId
    {
        public static ForgeTypeId Custom { get; } = new ForgeTypeId("autodesk.spec:custom-1.0.0");

        public static ForgeTypeId Length { get; } = new ForgeTypeId("autodesk.spec:length-1.0.0");

        public static ForgeTypeId Volume { get; } = new ForgeTypeId("autodesk.spec:volume-1.0.0");

        public static ForgeTypeId Angle { get; } = new ForgeTypeId("autodesk.spec:angle-1.0.0");

        public static class Boolean
        {
            public static ForgeTypeId YesNo { get; } = new ForgeTypeId("autodesk.spec.aec:boolean.yesNo-1.0.0");
        }

        public static class String
        {
            public static ForgeTypeId Text { get; } = new ForgeTypeId("autodesk.spec.aec:string.text-1.0.0");
        }
    }
}
