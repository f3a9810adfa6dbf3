/*
 * Models a frame module as a list of family instances with a mark, a type and a side, plus nested
 * sub-modules that form a tree. GetAllElements walks that tree depth first and puts a module's own
 * elements before those of its sub-modules.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameModules
{
   public class FrameModule
   {
      public FrameModule(List<FamilyInstance> elements, string fmModuleMark, string fmModuleType, FrameModuleSide side = FrameModuleSide.Undefined)
      {
         Elements     = elements;
         FmModuleMark = fmModuleMark;
         FmModuleType = fmModuleType;
         ModuleSide = side;
      }

      /// <summary>
      /// Appends another module as a child and ignores a null argument. Elements and SubModules
      /// each get an empty list if they were null.
      /// </summary>
      public void Add(FrameModule other)
      {
         if (other != null)
         {
            if (Elements == null)
               Elements = new List<FamilyInstance>();
            if (SubModules == null)
               SubModules = new List<FrameModule>();
            SubModules.Add(other);
         }
      }

      public List<FamilyInstance> GetAllElements()
      {
         var allElem = GetAllSubModelElements();
         // When no sub-module contributes anything, the module's own Elements list is returned as
         // is, not a new list, so a caller that changes the result changes the module.
         return allElem.Any() ? Elements.Concat(allElem).ToList() : Elements;
      }

      List<FamilyInstance> GetAllSubModelElements()
      {
         var allElemen = new List<FamilyInstance>();
         // Recurses through GetAllElements, so grandchildren and deeper levels are gathered too.
         // An empty SubModules list yields an empty result.
         foreach (var subModule in SubModules)
         {
            allElemen.AddRange(subModule.GetAllElements());
         }

         return allElemen;
      }

      public List<FamilyInstance> Elements { get; set; }

      public string FmModuleMark { get; set; }

      public string FmModuleType { get; set; }

      public List<FrameModule> SubModules { get; set; } = new List<FrameModule>();

      public FrameModuleSide ModuleSide { get; set; }
   }
}
