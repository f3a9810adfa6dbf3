/*
 * Flat settings shape: a personal path, one shared path and six numbered shared paths, each paired
 * with a bool flag. ConvertToNewStructure maps it onto a ConfigPaths list that starts from
 * DefaultPathSettingsFactory's defaults. The first two default entries receive the personal and
 * main shared values. Each non-blank numbered path is then appended as a SharedNetwork entry.
 */
using System.Collections.Generic;
using EltaTo.Common.DTO;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryPath.Model
{
   /// <summary>
   /// The compiler warns at every use of this type.
   /// </summary>
   [System.Obsolete("20230104 - change to new dynamic structure - ConfigPaths.cs")]
   public class ConfigurationPathConfig
   {
      public bool Personal { get; set; } = true;

      public string PersonalPath { get; set; }

      public string SharedPath { get; set; }

      public string SharedPath1 { get; set; }

      public string SharedPath2 { get; set; }

      public string SharedPath3 { get; set; }

      public string SharedPath4 { get; set; }

      public string SharedPath5 { get; set; }

      public string SharedPath6 { get; set; }

      public bool Shared { get; set; }

      public bool Shared1 { get; set; }

      public bool Shared2 { get; set; }

      public bool Shared3 { get; set; }

      public bool Shared4 { get; set; }

      public bool Shared5 { get; set; }

      public bool Shared6 { get; set; }

      public ConfigPaths ConvertToNewStructure()
      {
         // The two indexed writes below assume the default list has at least two entries. If it
         // has fewer, the catch returns the list as filled so far.
         ConfigPaths newConfPaths = new DefaultPathSettingsFactory().Construct();
         try
         {
            newConfPaths.Configs[0].PathText = PersonalPath;
            newConfPaths.Configs[0].IsSelected = Personal;
            newConfPaths.Configs[1].PathText = SharedPath;
            newConfPaths.Configs[1].IsSelected = Shared;
            // The second entry is forced to Shared, whatever type the defaults gave it.
            newConfPaths.Configs[1].Type = PathType.Shared;
            // Pairs are appended in order 1 to 6, and blank paths are skipped. For example, if
            // only SharedPath3 is "D:\Configs", one entry is added, carrying Shared3 as its
            // selection.
            foreach ((string Item1, bool Item2) item in GetSharedPaths())
            {
               if (!string.IsNullOrWhiteSpace(item.Item1))
               {
                  // A new Guid is drawn on every call, so converting twice gives different ids.
                  newConfPaths.Configs.Add(ConfigPath.Create(PathType.SharedNetwork, System.Guid.NewGuid(), item.Item2, item.Item1));
               }
            }
         }
         catch (System.Exception)
         {
         }

         return newConfPaths;
      }

      private List<( string Item1, bool Item2)> GetSharedPaths()
      {
         return new List<(string, bool)>
                {
                   (SharedPath1,Shared1),
                   (SharedPath2,Shared2),
                   (SharedPath3,Shared3),
                   (SharedPath4,Shared4),
                   (SharedPath5,Shared5),
                   (SharedPath6,Shared6),
                };
      }
   }
}
