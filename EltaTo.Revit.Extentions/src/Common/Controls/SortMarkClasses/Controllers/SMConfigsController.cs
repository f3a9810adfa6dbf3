/*
 * Holds a list of SMConfig objects, each wrapped in DeserializedObjectFromFile, and exposes it
 * through the Configs property as a plain get/set; nothing in the class itself fills or reads the
 * list.
 */
using System.Collections.Generic;
using EltaTo.Repository.Common;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
    public class SMConfigsController
    {
        private string _path;
        private List<DeserializedObjectFromFile<SMConfig>> _configs;

        public List<DeserializedObjectFromFile<SMConfig>> Configs
        {
            get { return _configs; }
            set { _configs = value; }
        }

        public SMConfigsController(string path)
        {
        }
    }
}
