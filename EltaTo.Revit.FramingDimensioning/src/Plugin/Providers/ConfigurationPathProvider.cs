/*
 * Chooses the configuration folder. If the given folder exists, a subfolder named after the
 * display unit is created inside it and returned. Otherwise, or if that creation fails, the given
 * path is returned unchanged.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Utilities.Extensions;
using System;
using System.IO;
using DisplayUnit = Autodesk.Revit.DB.DisplayUnit;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Providers
{
    public class ConfigurationPathProvider : IProvider<string>
    {
        private string _configurationConfigPath;
        private DisplayUnit? _unit;

        public ConfigurationPathProvider(string configurationConfigPath, DisplayUnit? unit)
        {
            _configurationConfigPath = configurationConfigPath;
            _unit = unit;
        }

        public string Provide()
        {
            return TryCreateUnitDirectoryIfNotExists(_configurationConfigPath);
        }

        private string TryCreateUnitDirectoryIfNotExists(string path)
        {
            // A missing base folder is returned as is and is never created here.
            if (!Directory.Exists(path))
                return path;

            // With no unit the name stays empty, and Path.Combine(path, "") gives back path
            // itself, so the existing base folder is the result.
            var unit = "";
            if (_unit != null)
            {
                // The enum name is lowercased and then FirstLetterToUpper is applied, so the
                // subfolder's casing comes from those two steps.
                unit = _unit.ToString().ToLower();
                unit = unit.FirstLetterToUpper();
            }

            if (!TryCreateUnitDirectory(path, unit))
                return path;

            return Path.Combine(path, unit);
        }

        private bool TryCreateUnitDirectory(string path, string unit)
        {
            var configDimensionConfigPath = Path.Combine(path, unit);

            try
            {
                Directory.CreateDirectory(configDimensionConfigPath);
            }
            catch (Exception)
            {
                // Any exception from CreateDirectory is reported as false, so the caller falls
                // back to the base path.
                return false;
            }

            return true;
        }
    }
}
