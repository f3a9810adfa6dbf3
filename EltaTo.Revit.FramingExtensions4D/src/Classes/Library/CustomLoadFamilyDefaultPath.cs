/*
 * Writes a library path entry into Revit's library paths under a fixed description. It works
 * through either the Application or the ControlledApplication passed to its constructor, and each
 * constructor sets only one of them. SetAsFirst reads the current paths, replaces the entry under
 * that description and writes the whole dictionary back.
 */
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library
{
    

    public class CustomLoadFamilyDefaultPath : EltaTo.CommonControls.LoadFamilies.ILibraryPathManager
    {
        private readonly Autodesk.Revit.ApplicationServices.Application _controlledApp;
        private readonly ControlledApplication _contrl;
        /// <summary>
        /// Same key on every call, so repeated SetAsFirst calls replace the entry instead of adding
        /// new ones.
        /// </summary>
        private readonly string _libraryDescription = ConfigAppDomain.GetComponentDisplayName() + " " + GLOBAL_PARAMETERS.CONF_PREFIX;

        public CustomLoadFamilyDefaultPath(Autodesk.Revit.ApplicationServices.Application controlledApp)
        {
            _controlledApp = controlledApp;
        }

        public CustomLoadFamilyDefaultPath(ControlledApplication controlledApp)
        {
            _contrl = controlledApp;
        }

        public void SetAsFirst(string path)
        {
            var libraryPaths = GetPaths();

            // Dropping an existing entry first keeps Add from throwing on the duplicate key.
            if (libraryPaths.ContainsKey(_libraryDescription))
            {
                libraryPaths.Remove(_libraryDescription);
            }

            libraryPaths.Add(_libraryDescription, path);

            SetPaths(libraryPaths);
        }

        /// <summary>
        /// Has an empty body; calling it changes nothing.
        /// </summary>
        public void Remove()
        {
        }

        /// <summary>
        /// Application is used when both are set. When neither is set, nothing is written.
        /// </summary>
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

            // With no application, an empty dictionary comes back, and SetPaths then has nowhere
            // to write.
            return new Dictionary<string, string>();
        }
    }
}
