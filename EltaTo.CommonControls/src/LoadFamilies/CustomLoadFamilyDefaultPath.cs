/*
 * Places one entry in Revit's library-path table, keyed by this component's display name, through
 * whichever Revit application object the instance was built with. SetAsFirst reads the whole
 * table, replaces any entry under that key with the given path, and writes the whole table back,
 * so entries for other libraries are kept. Reads and writes use the Application when one was
 * given; without either object, reads give an empty table and writes do nothing.
 */
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;

namespace EltaTo.CommonControls.LoadFamilies
{
    public class CustomLoadFamilyDefaultPath : ILibraryPathManager
    {
        private readonly Application _controlledApp;
        private readonly ControlledApplication _contrl;
        /// <summary>
        /// One key per component, so repeated SetAsFirst calls replace this component's path
        /// instead of adding more entries.
        /// </summary>
        private readonly string _libraryDescription = Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName();

        public CustomLoadFamilyDefaultPath(Application controlledApp)
        {
            _controlledApp = controlledApp;
        }

        public CustomLoadFamilyDefaultPath(ControlledApplication controlledApp)
        {
            _contrl = controlledApp;
        }

        public void SetAsFirst(string path)
        {
            IDictionary<string, string> libraryPaths = GetPaths()
                ;
            // Dictionary.Add throws on a duplicate key, so the old entry must be removed first.
            if (libraryPaths.ContainsKey(_libraryDescription))
                libraryPaths.Remove(_libraryDescription);

            libraryPaths.Add(_libraryDescription, path);

            SetPaths(libraryPaths);
        }

        public void Remove()
        {
        }

        private void SetPaths(IDictionary<string, string> libraryPaths)
        {
            if (_controlledApp != null)
            {
                _controlledApp?.SetLibraryPaths(libraryPaths);
            }
            else
            {
                _contrl?.SetLibraryPaths(libraryPaths);
            }
        }

        private IDictionary<string, string> GetPaths()
        {
            if (_controlledApp != null)
            {
                return _controlledApp.GetLibraryPaths();
            }

            if (_contrl != null)
            {
                return _contrl.GetLibraryPaths();
            }

            return new Dictionary<string, string>();
        }
    }
}
