/*
 * Moves configuration files between a main repository folder and a sibling splits folder. For
 * Details, configurations flagged as split are saved under the splits folder and taken out of the
 * repository's list. For any other type, an empty repository leads to a call to the repository
 * factory on the matching main folder, followed by a reload. Every failure is caught, and the
 * repository stays as it was at that point.
 */
using EltaTo.CollectionExtensions;
using EltaTo.Repository.Common;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

public class SmartDetailsRepositoryMigrator
{
    public static void Migrate(SmartDetailsConfigurationRepository repo, SmartDetailsConfigurationType configType, Document doc)
    {
        try
        {
            if (configType == SmartDetailsConfigurationType.Details)
            {
                // The null-conditional check skips entries whose Item is null as well as those
                // that are not split configurations.
                var split = repo.Configurations.FindAllExt(x => x.Item?.IsSplitConfiguration() == true).ToList();
                if (split.Any())
                {
                    MigrateToSplitConfigsFolders(repo, split, doc);

                    // Only the in-memory list is changed here; the files of configurations that
                    // were saved have already been deleted in the loop.
                    repo.SetConfigurations(repo.Configurations.Except(split).ToList());
                }

                return;
            }

            if (!repo.Configurations.Any())
            {
                MigrateFromMainRepository(repo, doc);
            }
        }
        catch {}
    }

    private static void MigrateToSplitConfigsFolders(SmartDetailsConfigurationRepository mainRepo, IEnumerable<DeserializedObjectFromFile<SmartDetailsConfiguration>> splitConfigs, Document doc)
    {
        try
        {
            foreach (var splitConfig in splitConfigs)
            {
                try
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(mainRepo.Path);
                    var folderName = directoryInfo.Name;
                    // For a repository at Root/Beams the target is
                    // Root/<SplitsRepositoryFolderName>/Beams, so each main folder has its own
                    // splits folder.
                    var splitRepoPath = Path.Combine(directoryInfo.Parent!.FullName,
                                                     DetailsConfigurationManagerBase.SplitsRepositoryFolderName,
                                                     folderName);

                    // The source file is deleted only after the configuration was saved in the
                    // splits folder. A failure keeps it, skips this configuration and moves on to
                    // the next.
                    if (splitConfig?.Item?.Persist(splitRepoPath, "") == false)
                        continue;
                    splitConfig?.FileInformation?.Delete();
                }
                catch {}
            }
        }
        catch {}
    }

    private static void MigrateFromMainRepository(SmartDetailsConfigurationRepository splitsRepo, Document doc)
    {
        try
        {
            if (!splitsRepo.Configurations.Any())
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(splitsRepo.Path);
                var folderName = directoryInfo.Name;
                // Reverses the path from MigrateToSplitConfigsFolders: from Root/<splits>/Beams,
                // going up two levels gives Root, and the call uses Root/Beams. The factory's
                // return value is not used.
                SmartDetailsConfigurationRepositoryFactory.Get(Path.Combine(directoryInfo.Parent!.Parent!.FullName, folderName), doc, SmartDetailsConfigurationType.Details);
                splitsRepo.ReLoad();
            }
        }
        catch {}
    }
}
