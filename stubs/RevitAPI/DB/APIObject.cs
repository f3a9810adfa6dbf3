// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.APIObject, the base of the API's objects.
using System;

namespace Autodesk.Revit.DB
{
    public class APIObject : IDisposable
    {
        public virtual bool IsReadOnly => false;

        public virtual void Dispose()
        {
        }
    }
}
