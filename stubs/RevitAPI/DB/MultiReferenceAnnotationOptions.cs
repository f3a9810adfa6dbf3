// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.MultiReferenceAnnotationOptions.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class MultiReferenceAnnotationOptions : APIObject
    {
    }
}
