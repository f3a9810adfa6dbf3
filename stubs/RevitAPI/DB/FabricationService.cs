// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FabricationService, a fabrication service: palettes of buttons.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FabricationService : APIObject
    {
        public int ServiceId { get; set; }

        public string Name { get; set; } = string.Empty;

        /// <summary>The buttons of each palette.</summary>
        public List<List<FabricationServiceButton>> Palettes { get; } = new List<List<FabricationServiceButton>>();

        public int PaletteCount => Palettes.Count;

        public int GetButtonCount(int palette) => Palettes[palette].Count;

        public FabricationServiceButton GetButton(int palette, int index) => Palettes[palette][index];
    }
}
