/*
 * Fills an empty repository for nogging, plate, or top cover/bottom pad stud types with compatible
 * configurations from the T-join folder. A configuration is copied only when every item's position
 * and rotated position are allowed for the target identity. OnEmptyRepository returns true when at
 * least one copy was persisted, and the caller then reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using EltaTo.CollectionExtensions;
using EltaTo.Repository.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Wpf.Extensions.Enums;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB.Structure;
using EltaTo.Common.UI;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

public class SeparateCustomJoinsFromTFolderMigrator
{
	public bool OnEmptyRepository(CustomJoinVmRepository repository)
	{
		bool result = false;
		// Short-circuit order means the stud-type test runs before any folder access.
		if (repository != null && WasStudTypeSavedToTFolder(repository.Identity.StudType) && MigrateConfigurationsFromTFolder(repository))
		{
			result = true;
		}
		return result;
	}

	private bool MigrateConfigurationsFromTFolder(CustomJoinVmRepository repository)
	{
		bool result = false;
		try
		{
			// A NONE frame type skips frame-type nesting, so this always points at the flat T
			// folder whatever the separation setting.
			CustomJoinTypeIdentity customJoinTypeIdentity = new CustomJoinTypeIdentity(WallJoinType.T, isExtendEndsEnabled: true, CustomJoinVmRepository.GetNoneConfigurationType());
			if (Directory.Exists(CustomJoinVmRepository.GetPathToConfigs(customJoinTypeIdentity)))
			{
				// Opening the T repository this way runs its own empty handling, which can write a
				// default configuration into the T folder.
				foreach (DeserializedObjectFromFile<CustomJoinVm> configuration in CustomJoinVmRepository.GetCustomJoinRepository(customJoinTypeIdentity).Configurations)
				{
					if (ValidateXPosition(configuration.Item, repository) && ValidateRotatedPosition(configuration.Item, repository))
					{
						// The clone leaves the T repository's loaded item unchanged. The copy gets
						// the target identity before it is persisted.
						CustomJoinVm customJoinVm = ObjectCopier.CloneXML(configuration.Item);
						customJoinVm.Identity = repository.Identity;
						customJoinVm.Persist();
						result = true;
					}
				}
			}
		}
		catch
		{
		}
		return result;
	}

	/// <summary>
	/// Passes every enum value to the converter, which returns the subset allowed for the identity.
	/// The result is false at the first item outside it, and false on any exception, including null
	/// Items.
	/// </summary>
	private bool ValidateXPosition(CustomJoinVm config, CustomJoinVmRepository repository)
	{
		try
		{
			Array values = Enum.GetValues(typeof(JoinItemPossition));
			List<EnumerationMember> allPositions = new List<EnumerationMember>();
			foreach (object value in values)
			{
				allPositions.Add(new EnumerationMember
				{
					Value = value
				});
			}
			using (IEnumerator<ItemInJoinVm> enumerator = config.Items.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ItemInJoinVm item = enumerator.Current;
					if (PositionByJoinTypeBindingConverter.GetValidXPositionTypes(repository.Identity, allPositions).All((EnumerationMember x) => (JoinItemPossition)x.Value != item.Position))
					{
						return false;
					}
				}
			}
			return true;
		}
		catch
		{
		}
		return false;
	}

	private bool ValidateRotatedPosition(CustomJoinVm config, CustomJoinVmRepository repository)
	{
		try
		{
			Array values = Enum.GetValues(typeof(JoinItemRotatedPositionType));
			List<EnumerationMember> allPositions = new List<EnumerationMember>();
			foreach (object value in values)
			{
				allPositions.Add(new EnumerationMember
				{
					Value = value
				});
			}
			using (IEnumerator<ItemInJoinVm> enumerator = config.Items.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ItemInJoinVm item = enumerator.Current;
					// The allowed rotated positions depend on each item's own Rotate90 flag, so
					// the list is rebuilt per item.
					if (RotatedPositionByJoinTypeBindingConverter.GetValidRotatedPositionTypes(repository.Identity, allPositions, item.Rotate90).All((EnumerationMember x) => (JoinItemRotatedPositionType)x.Value != item.RotatedPosition))
					{
						return false;
					}
				}
			}
			return true;
		}
		catch
		{
		}
		return false;
	}

	/// <summary>
	/// True for the three nogging stud types, any top or bottom plate, and any top cover or bottom
	/// pad.
	/// </summary>
	private bool WasStudTypeSavedToTFolder(StudType studType)
	{
		switch (studType)
		{
		case StudType.NoggingStud:
		case StudType.VerticalNoggingStud:
		case StudType.VerticalFreeNoggingStud:
			return true;
		default:
			if (!studType.IsTopOrBottomPlate())
			{
				return studType.IsTopCoverOrBottomPad();
			}
			return true;
		}
	}
}
