/*
 * Resolves per-user file and folder paths, mostly under the roaming AppData folder, and builds XML
 * serialization, deletion, copying and write-access probes on top of them. The product and
 * sub-product folder names come from ConfigAppDomain on every call, with the embedded resource
 * strings as defaults, so values stored by InitAppDomain change the folders used from then on.
 * Several resolvers create missing folders one level at a time. They then apply a FileExistsAction
 * to any file already at the target: delete it, move it to a .bak, or choose the next free indexed
 * name. The serialize wrappers resolve with delete-before-write, and the deserialize wrappers
 * resolve with keep-and-read. A last group edits the host's library path table through
 * UIControlledApplication.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.UI;

namespace EltaTo.Utilities.AppDomainUtils
{
	/// <summary>
	/// Builds per-user paths under the roaming AppData folder from the product and sub-product
	/// names held in ConfigAppDomain, with the resource strings as fallback.
	/// </summary>
	public class ApplicationData
	{
		/// <summary>
		/// What to do when the target file already exists. DeleteOrAddIndex falls back to an
		/// indexed name only when the delete throws.
		/// </summary>
		public enum FileExistsAction
		{
			/// <summary>
			/// The existing file is kept, and its path is returned unchanged.
			/// </summary>
			None,
			/// <summary>
			/// The existing file is removed through InputOutputUtilities.DeleteFile, and the same
			/// path is returned so it can be written again.
			/// </summary>
			Delete,
			DeleteOrAddIndex,
			/// <summary>
			/// The existing file is kept, and a new name is chosen with a counter placed before the
			/// extension.
			/// </summary>
			AddIndex,
			CreateNew,
			/// <summary>
			/// Only GetFileName(string, FileExistsAction) has a case for this value; the other
			/// resolvers leave the file where it is.
			/// </summary>
			BackUpExistingFile,
			// The existing file is left alone and its name given back, as with None.
			Cancell
		}

		/// <summary>
		/// The full path of the file in the application data folder; an existing file is kept.
		/// </summary>
		public static string GetFileName(string FileName)
		{
			return GetFileName(FileName, FileExistsAction.None);
		}

		/// <summary>
		/// true maps to Delete and false maps to None.
		/// </summary>
		public static string GetFileName(string FileName, bool DeleteIfExist)
		{
			return GetFileName(FileName, (!DeleteIfExist) ? FileExistsAction.None : FileExistsAction.Delete);
		}

		/// <summary>
		/// Uses the same bool mapping as GetFileName, but the file goes directly into the product
		/// folder, with no sub-product level.
		/// </summary>
		public static string GetFileNameInToolsFolder(string FileName, bool DeleteIfExist)
		{
			return GetFileNameInToolsFolder(FileName, (!DeleteIfExist) ? FileExistsAction.None : FileExistsAction.Delete);
		}

		/// <summary>
		/// Returns the product and sub-product folder without creating it. Unlike GetFileName, this
		/// does not read the static-folder key, so for the products that
		/// IsWoodFramingCltOrSmartDocumentation picks out, the two methods can name different
		/// folders.
		/// </summary>
		public static string GetApplicationDataAndToolFolder()
		{
			string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			string resource_ProductG = Properties.Resources.ApplicationData_ProductG51;
			string resource_SubProductG = Properties.Resources.ApplicationData_SubProductG51;
			string productFolder = ConfigAppDomain.GetValue("ApplicationData_ProductG51", resource_ProductG);
			string subProductFolder = ConfigAppDomain.GetValue("ApplicationData_SubProductG51", resource_SubProductG);
			// The _HACK key, when set, overrides the sub-product folder name.
			subProductFolder = ConfigAppDomain.GetValue("ApplicationData_SubProductG51_HACK", subProductFolder);
			string path = Path.Combine(productFolder, subProductFolder);
			// Example: product "P" and sub-product "S" give <AppData>\P\S.
			return Path.Combine(appDataFolder, path);
		}

		/// <summary>
		/// Creates the folder by default, unlike the toolName overload, which does not.
		/// </summary>
		public static string GetFolderInApplicationDataAndToolFolder(string folderName, bool createIfNotExist = true)
		{
			string applicationDataAndToolFolder = GetApplicationDataAndToolFolder();
			// If folderName is rooted, Path.Combine drops the AppData part, and the result lies
			// outside AppData.
			applicationDataAndToolFolder = Path.Combine(applicationDataAndToolFolder, folderName);
			if (createIfNotExist && !InputOutputUtilities.DirectoryExists(applicationDataAndToolFolder))
			{
				InputOutputUtilities.CreateDirectory(applicationDataAndToolFolder);
			}
			return applicationDataAndToolFolder;
		}

		/// <summary>
		/// This overload places toolName directly under the product folder and skips the
		/// sub-product level. For example, product "P" and toolName "T" give &lt;AppData&gt;\P\T.
		/// Unlike the folderName method above, it creates the folder only when asked.
		/// </summary>
		public static string GetApplicationDataAndToolFolder(string toolName, bool createIfNotExist = false)
		{
			string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			string resource_ProductG = Properties.Resources.ApplicationData_ProductG51;
			string productFolder = ConfigAppDomain.GetValue("ApplicationData_ProductG51", resource_ProductG);
			string productToolPath = Path.Combine(productFolder, toolName);
			string toolFolder = Path.Combine(appDataFolder, productToolPath);
			if (createIfNotExist && !InputOutputUtilities.DirectoryExists(toolFolder))
			{
				InputOutputUtilities.CreateDirectory(toolFolder);
			}
			return toolFolder;
		}

		/// <summary>
		/// Both folder names come from the caller; no configuration is read and nothing is created.
		/// </summary>
		public static string GetApplicationDataAndToolFolder(string t4rName, string toolWithVersionName)
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), t4rName, toolWithVersionName);
		}

		/// <summary>
		/// Returns the product folder only, without creating it.
		/// </summary>
		public static string GetApplicationData()
		{
			string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			string resource_ProductG = Properties.Resources.ApplicationData_ProductG51;
			string productFolder = ConfigAppDomain.GetValue("ApplicationData_ProductG51", resource_ProductG);
			return Path.Combine(appDataFolder, productFolder);
		}

		/// <summary>
		/// Resolves a file under AppData\product\sub-product. FileName may contain subfolders; they
		/// are split off so the whole directory chain can be created.
		/// </summary>
		public static string GetFileName(string FileName, FileExistsAction fileExistsAction)
		{
			// Whatever PrepareFileName returns is used both for the folder chain below and for
			// building indexed names.
			FileName = StringUtils.PrepareFileName(FileName);
			string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			string resource_ProductG = Properties.Resources.ApplicationData_ProductG51;
			string resource_SubProductG = Properties.Resources.ApplicationData_SubProductG51;
			string productFolder = ConfigAppDomain.GetValue("ApplicationData_ProductG51", resource_ProductG);
			string subProductFolder = ConfigAppDomain.GetValue("ApplicationData_SubProductG51", resource_SubProductG);
			// For these products the sub-product folder comes from a separate static-folder key.
			// The _HACK key below still overrides it.
			if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
			{
				subProductFolder = ConfigAppDomain.GetValue("ApplicationData_SubProductG51StaticFolder", resource_SubProductG);
			}
			subProductFolder = ConfigAppDomain.GetValue("ApplicationData_SubProductG51_HACK", subProductFolder);
			string path = Path.Combine(productFolder, subProductFolder);
			// Example: product "P", sub-product "S" and FileName "cfg\a.xml" give "P\S\cfg\a.xml".
			// In the next two lines fileName becomes "a.xml" and path becomes "P\S\cfg". A
			// FileName with no folder part leaves path at "P\S".
			string relativeFilePath = Path.Combine(path, FileName);
			string fileName = Path.GetFileName(relativeFilePath);
			path = Path.GetDirectoryName(relativeFilePath);
			string fullFolder = Path.Combine(appDataFolder, path);
			string fullPath;
			if (!Directory.Exists(fullFolder))
			{
				// Creates each level in turn, splitting on backslash only. When the folder was
				// missing no file can exist, so the existing-file handling is skipped.
				string[] folderNames = path.Split('\\');
				// Starts from the AppData root so that each combined level is an absolute path.
				// With "P\S\cfg" it creates P, then P\S, then P\S\cfg, skipping any level that
				// already exists.
				string createdFolder = appDataFolder;
				foreach (string folderName in folderNames)
				{
					createdFolder = Path.Combine(createdFolder, folderName);
					if (!Directory.Exists(createdFolder))
					{
						Directory.CreateDirectory(createdFolder);
					}
				}
				fullPath = fullFolder + "\\" + fileName;
			}
			else
			{
				fullPath = fullFolder + "\\" + fileName;
				// Actions with no case below, such as None, fall through and return the existing
				// path.
				if (File.Exists(fullPath))
				{
					int index;
					switch (fileExistsAction)
					{
					case FileExistsAction.Delete:
						InputOutputUtilities.DeleteFile(fullPath);
						break;
					case FileExistsAction.DeleteOrAddIndex:
						try
						{
							// File.Delete is called directly, so a failure such as a file held
							// open lands in the catch, which then switches to an indexed name.
							File.Delete(fullPath);
						}
						catch (Exception)
						{
							index = 1;
							do
							{
								// Index goes before the extension. Example: "a.xml" becomes
								// "a1.xml", then "a2.xml", until an unused name turns up.
								string indexedFileName = Path.GetFileNameWithoutExtension(FileName) + index + Path.GetExtension(FileName);
								// The indexed name is built from FileName's base name only.
								// "cfg\a.xml" yields "a1.xml", which is joined to fullFolder, and
								// fullFolder already contains the cfg level.
								fullPath = Path.Combine(fullFolder, indexedFileName);
								index++;
							}
							while (File.Exists(fullPath));
						}
						break;
					case FileExistsAction.BackUpExistingFile:
						// The file found is kept beside it as "<name>.bak", replacing an older backup.
						InputOutputUtilities.DeleteFile(fullPath + ".bak");
						// Moving the file away leaves the original path free for a fresh write,
						// and that path is returned unchanged.
						File.Move(fullPath, fullPath + ".bak");
						break;
					case FileExistsAction.AddIndex:
						// AddIndex never deletes. For example, with a.xml and a1.xml both present,
						// the loop tries a1.xml and then returns a2.xml.
						index = 1;
						do
						{
							string indexedFileName = Path.GetFileNameWithoutExtension(FileName) + index + Path.GetExtension(FileName);
							fullPath = Path.Combine(fullFolder, indexedFileName);
							index++;
						}
						while (File.Exists(fullPath));
						break;
					}
				}
			}
			return fullPath;
		}

		public static string GetFileNameInUserLocal(string Folder, string FileName, FileExistsAction fileExistsAction)
		{
			// Uses the local, non-roaming AppData folder and a Folder given by the caller, with no
			// configuration lookup.
			string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			string fullFolder = Path.Combine(folderPath, Folder);
			if (!Directory.Exists(fullFolder))
			{
				// Folder is split on backslashes, and each piece is appended with a backslash and
				// created if missing; "A\B" creates A and then A\B.
				string[] folderNames = Folder.Split('\\');
				string createdFolder = folderPath;
				int i = 0;
				for (int folderCount = folderNames.Length; i < folderCount; i++)
				{
					createdFolder = createdFolder + "\\" + folderNames[i];
					if (!Directory.Exists(createdFolder))
					{
						Directory.CreateDirectory(createdFolder);
					}
				}
			}
			string fullPath = Path.Combine(fullFolder, FileName);
			// Only Delete is applied here; the index actions are ignored.
			if (File.Exists(fullPath) && fileExistsAction == FileExistsAction.Delete)
			{
				InputOutputUtilities.DeleteFile(fullPath);
			}
			return fullPath;
		}

		public static string GetFileNameInFolder(string FileName, string Folder, FileExistsAction fileExistsAction)
		{
			// Folder is used as given and is not placed under AppData.
			if (!Directory.Exists(Folder))
			{
				// Only the directory part of FileName is created under Folder, and only when
				// Folder itself is missing.
				string[] folderNames = (Path.GetDirectoryName(FileName) ?? string.Empty).Split('\\');
				string createdFolder = Folder;
				int i = 0;
				for (int folderCount = folderNames.Length; i < folderCount; i++)
				{
					createdFolder = createdFolder + "\\" + folderNames[i];
					if (!Directory.Exists(createdFolder))
					{
						Directory.CreateDirectory(createdFolder);
					}
				}
			}
			// Example: Folder "D" and FileName "x\a.xml" give "D\x\a.xml".
			string fullPath = Folder + "\\" + FileName;
			if (File.Exists(fullPath))
			{
				int index;
				switch (fileExistsAction)
				{
				case FileExistsAction.Delete:
					InputOutputUtilities.DeleteFile(fullPath);
					break;
				case FileExistsAction.DeleteOrAddIndex:
					try
					{
						File.Delete(fullPath);
					}
					catch (Exception)
					{
						index = 1;
						do
						{
							string indexedFileName = Path.GetFileNameWithoutExtension(FileName) + index + Path.GetExtension(FileName);
							// Indexed names keep FileName's subfolder, so "x\a.xml" becomes
							// "D\x\a1.xml". GetDirectoryName gives "" for a bare name, and the ??
							// covers a null result.
							fullPath = Path.Combine(Folder, Path.GetDirectoryName(FileName) ?? string.Empty, indexedFileName);
							index++;
						}
						while (File.Exists(fullPath));
					}
					break;
				case FileExistsAction.AddIndex:
					index = 1;
					do
					{
						string indexedFileName = Path.GetFileNameWithoutExtension(FileName) + index + Path.GetExtension(FileName);
						fullPath = Path.Combine(Folder, Path.GetDirectoryName(FileName) ?? string.Empty, indexedFileName);
						index++;
					}
					while (File.Exists(fullPath));
					break;
				}
			}
			return fullPath;
		}

		public static string GetToolNameFolderName()
		{
			// Returns the same product folder name that the path methods use: the AppDomain value,
			// or the resource string when that value is unset.
			string resource_ProductG = Properties.Resources.ApplicationData_ProductG51;
			return ConfigAppDomain.GetValue("ApplicationData_ProductG51", resource_ProductG);
		}

		public static string GetFolderNameInFolder(string FolderName, string Folder, FileExistsAction fileExistsAction = FileExistsAction.None)
		{
			// Returns Folder\FolderName. When that folder is missing, each level of FolderName is
			// created under Folder; for example, Folder "D" and FolderName "a\b" create D\a and
			// then D\a\b.
			string fullFolder = Path.Combine(Folder, FolderName);
			if (!Directory.Exists(fullFolder))
			{
				string[] folderNames = FolderName.Split('\\');
				string createdFolder = Folder;
				int i = 0;
				for (int folderCount = folderNames.Length; i < folderCount; i++)
				{
					createdFolder = createdFolder + "\\" + folderNames[i];
					if (!Directory.Exists(createdFolder))
					{
						Directory.CreateDirectory(createdFolder);
					}
				}
			}
			return fullFolder;
		}

		public static string GetFileNameInToolsFolder(string FileName, FileExistsAction fileExistsAction)
		{
			// Resolves the file directly in the product folder. Only the product folder chain is
			// created, not any subfolders inside FileName.
			string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			string resource_ProductG = Properties.Resources.ApplicationData_ProductG51;
			string productFolder = ConfigAppDomain.GetValue("ApplicationData_ProductG51", resource_ProductG);
			string toolsFolder = Path.Combine(folderPath, productFolder);
			if (!Directory.Exists(toolsFolder))
			{
				// productFolder may hold several levels, so it is split on backslashes and built
				// up from the AppData root.
				string[] folderNames = productFolder.Split('\\');
				string createdFolder = folderPath;
				int i = 0;
				for (int folderCount = folderNames.Length; i < folderCount; i++)
				{
					createdFolder = createdFolder + "\\" + folderNames[i];
					if (!Directory.Exists(createdFolder))
					{
						Directory.CreateDirectory(createdFolder);
					}
				}
			}
			string fullPath = toolsFolder + "\\" + FileName;
			if (File.Exists(fullPath))
			{
				int index;
				switch (fileExistsAction)
				{
				case FileExistsAction.Delete:
					InputOutputUtilities.DeleteFile(fullPath);
					break;
				case FileExistsAction.DeleteOrAddIndex:
					try
					{
						File.Delete(fullPath);
					}
					catch (Exception)
					{
						index = 1;
						do
						{
							string indexedFileName = Path.GetFileNameWithoutExtension(FileName) + index + Path.GetExtension(FileName);
							fullPath = Path.Combine(toolsFolder, Path.GetDirectoryName(FileName) ?? string.Empty, indexedFileName);
							index++;
						}
						while (File.Exists(fullPath));
					}
					break;
				case FileExistsAction.AddIndex:
					index = 1;
					do
					{
						string indexedFileName = Path.GetFileNameWithoutExtension(FileName) + index + Path.GetExtension(FileName);
						fullPath = Path.Combine(toolsFolder, Path.GetDirectoryName(FileName) ?? string.Empty, indexedFileName);
						index++;
					}
					while (File.Exists(fullPath));
					break;
				}
			}
			return fullPath;
		}

		public static void SerializeXml(object oSerializationObject, string sFileName)
		{
			// Deletes any existing file first so the new XML replaces it.
			string fileName = GetFileName(sFileName, true);
			SerializationUtils.Serializer.SerializeXml(oSerializationObject, fileName);
		}

		public static void SerializeXml(object oSerializationObject, string sFileName, string productFolder, string subProductFolder)
		{
			// Both folder names come from the caller. The folder chain is built here because
			// GetFullPath creates no folders itself.
			string path = Path.Combine(productFolder, subProductFolder);
			string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			string fullFolder = Path.Combine(folderPath, path);
			if (!Directory.Exists(fullFolder))
			{
				string[] folderNames = path.Split('\\');
				string createdFolder = folderPath;
				int i = 0;
				for (int folderCount = folderNames.Length; i < folderCount; i++)
				{
					createdFolder = createdFolder + "\\" + folderNames[i];
					if (!Directory.Exists(createdFolder))
					{
						Directory.CreateDirectory(createdFolder);
					}
				}
			}
			// Delete mode removes the previous file before it is written.
			string fullPath = GetFullPath(fullFolder, sFileName, FileExistsAction.Delete);
			SerializationUtils.Serializer.SerializeXml(oSerializationObject, fullPath);
		}

		public static void DeleteFile(string sFileName)
		{
			// Resolving with true already removes an existing file inside GetFileName and creates
			// any missing folders on the way. The outer DeleteFile then receives that same path.
			InputOutputUtilities.DeleteFile(GetFileName(sFileName, true));
		}

		public static object DeserializeXml(Type oSerializationClass, string sFileName)
		{
			// false means never delete, so an existing file is read, and null is returned when it
			// is absent.
			string fileName = GetFileName(sFileName, false);
			if (File.Exists(fileName))
			{
				return SerializationUtils.Serializer.DeserializeXml(oSerializationClass, fileName);
			}
			return null;
		}

		public static object DeserializeXml(Type oSerializationClass, string sFileName, string productFolder, string subProductFolder)
		{
			string path = Path.Combine(productFolder, subProductFolder);
			// Uses the same read pattern as the overload above, but with caller-given folders.
			// GetFullPath with None neither creates folders nor touches the file.
			string fullPath = GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), path), sFileName, FileExistsAction.None);
			if (File.Exists(fullPath))
			{
				return SerializationUtils.Serializer.DeserializeXml(oSerializationClass, fullPath);
			}
			return null;
		}

		public static string GetFilePath(string sFileName, string productFolder, string subProductFolder)
		{
			string path = Path.Combine(productFolder, subProductFolder);
			// Builds the path without checking that the folder or the file exists.
			return GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), path), sFileName, FileExistsAction.None);
		}

		/// <summary>
		/// Shared resolver for folders the caller has already built. It joins with a backslash,
		/// creates no folders, and handles Delete, DeleteOrAddIndex and AddIndex the same way as
		/// the other resolvers; BackUpExistingFile has no case here.
		/// </summary>
		public static string GetFullPath(string folder, string FileName, FileExistsAction fileExistsAction)
		{
			string fullPath = folder + "\\" + FileName;
			if (File.Exists(fullPath))
			{
				int index;
				switch (fileExistsAction)
				{
				case FileExistsAction.Delete:
					InputOutputUtilities.DeleteFile(fullPath);
					break;
				case FileExistsAction.DeleteOrAddIndex:
					try
					{
						File.Delete(fullPath);
					}
					catch (Exception)
					{
						index = 1;
						do
						{
							string indexedFileName = Path.GetFileNameWithoutExtension(FileName) + index + Path.GetExtension(FileName);
							fullPath = Path.Combine(folder, Path.GetDirectoryName(FileName) ?? string.Empty, indexedFileName);
							index++;
						}
						while (File.Exists(fullPath));
					}
					break;
				case FileExistsAction.AddIndex:
					index = 1;
					do
					{
						string indexedFileName = Path.GetFileNameWithoutExtension(FileName) + index + Path.GetExtension(FileName);
						fullPath = Path.Combine(folder, Path.GetDirectoryName(FileName) ?? string.Empty, indexedFileName);
						index++;
					}
					while (File.Exists(fullPath));
					break;
				}
			}
			return fullPath;
		}

		public static bool CheckWritePermissionsInApplicationDataFolder()
		{
			// Probes <AppData>\product\sub-product when that folder exists and falls back to the
			// AppData root otherwise, because the probe file cannot be created in a folder that
			// does not exist.
			string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			// Uses the resource names directly, ignoring any AppDomain overrides.
			string path = Path.Combine(Properties.Resources.ApplicationData_ProductG51, Properties.Resources.ApplicationData_SubProductG51);
			string subProductFolder = Path.Combine(folderPath, path);
			// Probes by creating and deleting a file. Any failure, not only access denial, returns
			// false.
			string testFilePath = subProductFolder + "\\test_Permissions.txt";
			if (Directory.Exists(subProductFolder))
			{
				try
				{
					using (FileStream stream = new FileStream(testFilePath, FileMode.Create))
					{
						using (TextWriter textWriter = new StreamWriter(stream))
						{
							textWriter.WriteLine("some text");
						}
					}
					// The delete is inside the try, so a write that succeeds followed by a delete
					// that fails also returns false.
					File.Delete(testFilePath);
				}
				catch (UnauthorizedAccessException)
				{
					return false;
				}
				catch (Exception)
				{
					return false;
				}
			}
			else
			{
				testFilePath = folderPath + "\\test_Permissions.txt";
				try
				{
					using (FileStream stream = new FileStream(testFilePath, FileMode.Create))
					{
						using (TextWriter textWriter = new StreamWriter(stream))
						{
							textWriter.WriteLine("sometext");
						}
					}
					File.Delete(testFilePath);
				}
				catch (UnauthorizedAccessException)
				{
					return false;
				}
				catch (Exception)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// A folder that does not exist counts as writable.
		/// </summary>
		public static bool CheckWritePermissionsInApplicationDataFolder(string folder)
		{
			// Runs the same create, write and delete probe as above, in the caller's folder.
			string path = folder + "\\test_Permissions.txt";
			if (Directory.Exists(folder))
			{
				try
				{
					using (FileStream stream = new FileStream(path, FileMode.Create))
					{
						using (TextWriter textWriter = new StreamWriter(stream))
						{
							textWriter.WriteLine("some text");
						}
					}
					File.Delete(path);
				}
				catch (UnauthorizedAccessException)
				{
					return false;
				}
				catch (Exception)
				{
					return false;
				}
			}
			return true;
		}

		public static object DeserializeXml(Type oSerializationClass, string sFileName, bool catchExceptions)
		{
			try
			{
				// Works like the two-argument overload, but any exception, including one from
				// folder creation inside GetFileName or from the serializer, gives null.
				string fileName = GetFileName(sFileName, false);
				if (File.Exists(fileName))
				{
					return SerializationUtils.Serializer.DeserializeXml(oSerializationClass, fileName);
				}
				return null;
			}
			catch (Exception)
			{
				return null;
			}
		}

		public static object DeserializeXmlFromPath(Type oSerializationClass, string fullPath, bool useCanDeserializeToCheck = false)
		{
			// Reads from the exact path, with no configuration lookup or folder creation; the flag
			// is passed straight to the serializer.
			if (!File.Exists(fullPath))
			{
				return null;
			}
			return SerializationUtils.Serializer.DeserializeXml(oSerializationClass, fullPath, useXmlTextReader: false, useCanDeserializeToCheck);
		}

		public static string GetFilePath(string sFileName)
		{
			// Resolving with false never removes a file, but it still creates missing folders
			// along the way.
			return GetFileName(sFileName, false);
		}

		public static void RenameFile(string pathOld, string pathNew)
		{
			try
			{
				string oldFileName = GetFileName(pathOld, false);
				// The target is deleted first, because File.Copy without overwrite throws when it
				// exists. All errors are swallowed.
				string newFileName = GetFileName(pathNew, true);
				// Copies and then deletes rather than moving. If the copy throws, the delete is
				// skipped and the old file remains.
				File.Copy(oldFileName, newFileName);
				File.Delete(oldFileName);
			}
			catch (Exception)
			{
			}
		}

		public static void SerializeXmlWithPath(object oSerializationObject, string fullPath)
		{
			SerializationUtils.Serializer.SerializeXml(oSerializationObject, fullPath);
		}

		/// <summary>
		/// Writes to a temp file, stamps it with the old creation and write times, and copies it
		/// over the original. Any failure falls back to a plain overwrite.
		/// </summary>
		public static void SerializeXmlWithPreservedDates(object oSerializationObject, string fullPath)
		{
			if (File.Exists(fullPath))
			{
				try
				{
					string fileTempName = FileUtils.FileNameUtils.GetFileTempName(fullPath);
					DateTime lastWriteTime = FileUtils.FileInfoUtils.GetLastWriteTime(fullPath);
					DateTime creationTime = FileUtils.FileInfoUtils.GetCreationTime(fullPath);
					SerializationUtils.Serializer.SerializeXml(oSerializationObject, fileTempName);
					// The times are set after the temp file has been written, since the write
					// itself would refresh its last-write time.
					FileUtils.FileInfoUtils.SetCreationTime(fileTempName, creationTime);
					FileUtils.FileInfoUtils.SetLastWriteTime(fileTempName, lastWriteTime);
					// The temp file is removed only when the copy succeeds; a throw at any earlier
					// step jumps to the catch and leaves it in place.
					InputOutputUtilities.CopyFile(fileTempName, fullPath);
					InputOutputUtilities.DeleteFile(fileTempName);
				}
				catch
				{
					// If the failure came after the copy, this writes the same data to fullPath a
					// second time.
					SerializationUtils.Serializer.SerializeXml(oSerializationObject, fullPath);
				}
			}
			else
			{
				SerializationUtils.Serializer.SerializeXml(oSerializationObject, fullPath);
			}
		}

		public static string GetFolderPath(string productFolder, string subProductFolder)
		{
			string path = Path.Combine(productFolder, subProductFolder);
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), path);
		}

		public static void DeleteFileByFullPath(string fullPath)
		{
			try
			{
				// Errors, such as a locked or missing folder, are swallowed.
				File.Delete(fullPath);
			}
			catch (Exception)
			{
			}
		}

		public static string CopyFile2IsolatedStorage(string sourceFullFileName, string destinationFileName)
		{
			// The destination is deleted first. An empty string signals a failed copy.
			string fileName = GetFileName(destinationFileName, true);
			try
			{
				// File.Copy without overwrite throws if the target exists again by now; that case
				// also returns an empty string.
				File.Copy(sourceFullFileName, fileName);
				return fileName;
			}
			catch
			{
			}
			return string.Empty;
		}

		/// <summary>
		/// Registers the path under the "T4B " prefixed name. Old entries under the bare, T4B and
		/// T4R names are removed first.
		/// </summary>
		public static void SetLibraryPaths(UIControlledApplication application, string displayName, string libraryPath)
		{
			RemoveFromLibraryPath(application, displayName);
			// The table is read after the removal has been saved, so the lookup below sees the
			// table without those entries.
			IDictionary<string, string> libraryPaths = application.ControlledApplication.GetLibraryPaths();
			// Example: displayName "Lib" is stored as "T4B Lib".
			displayName = "T4B " + displayName;
			foreach (KeyValuePair<string, string> item in libraryPaths)
			{
				if (item.Key.Equals(displayName))
				{
					if (!item.Value.Equals(libraryPath))
					{
						// The dictionary is changed and the enumeration is left right away by
						// return, so the modified collection is never iterated again.
						libraryPaths.Remove(item.Key);
						libraryPaths.Add(displayName, libraryPath);
						application.ControlledApplication.SetLibraryPaths(libraryPaths);
					}
					return;
				}
			}
			// When no entry matched, the new one is added and the whole table is written back.
			libraryPaths.Add(displayName, libraryPath);
			application.ControlledApplication.SetLibraryPaths(libraryPaths);
		}

		public static void RemoveLibraryPath(UIControlledApplication application, string displayName, string libraryPath)
		{
		}

		/// <summary>
		/// Changes are saved only if something was removed. Errors are swallowed.
		/// </summary>
		public static void RemoveFromLibraryPath(UIControlledApplication application, string displayName)
		{
			try
			{
				IDictionary<string, string> libraryPaths = application.ControlledApplication.GetLibraryPaths();
				string key = "T4B " + displayName;
				bool changed = false;
				if (libraryPaths.ContainsKey(displayName))
				{
					libraryPaths.Remove(displayName);
					changed = true;
				}
				if (libraryPaths.ContainsKey(key))
				{
					libraryPaths.Remove(key);
					changed = true;
				}
				key = "T4R " + displayName;
				if (libraryPaths.ContainsKey(key))
				{
					libraryPaths.Remove(key);
					changed = true;
				}
				if (changed)
				{
					application.ControlledApplication.SetLibraryPaths(libraryPaths);
				}
			}
			catch
			{
			}
		}
	}
}
