/*
 * Fills in the top and bottom cripple blocks of opening configurations that lack them. It moves
 * the flat cripple settings into the new block settings and gives each block its own copy of a
 * stud connection. The frame-level Migrate visits every opening, the opening-level one migrates
 * the opening's settings and then each opening in a join, and the config-level one acts only on
 * blocks still null, so repeated runs keep existing blocks. EnableMigrate gates those three;
 * MigrateNoFrame ignores it and resets both blocks to empty defaults.
 */
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening
{
	using System.Linq;
	using EltaTo.CollectionExtensions;
	using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
	using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
	using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
	using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
	using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

	public class MigrateTopBottomCripplesToCustomJoins
	{
		/// <summary>
		/// Static and shared by all callers; setting it to false turns every Migrate overload into
		/// a no-op.
		/// </summary>
		public static bool EnableMigrate = true;//NOTE To get rid of newVersions

		public static void Migrate(DataClasses.TotalFrame frame)
		{
			if (!EnableMigrate)
			{
				return;
			}
			//CheckForNull obsolete=>custom move
			try
			{
				foreach (var item in frame.FrameOpenings)
				{
					// GetStudBlock runs again for each opening, and its result is handed to every
					// configuration of that opening.
					Migrate(item, ElementBlockUtils.GetStudBlock(frame));
				}
			}
			catch
			{
			}
		}

		public static void Migrate(FrameOpening fOpening, CustomConnectionBase studBlock)
		{
			if (!EnableMigrate)
			{
				return;
			}
			//CheckForNull obsolete=>custom move
			try
			{
				Migrate(fOpening.OpeningSettings, studBlock);

				if (fOpening.IsJoinedOpening())
				{
					foreach (var item in fOpening.JoinedOpening.OpeningsInJoin)
					{
						//NOTE each assignment substitutes the one before as last gets first customd
						Migrate(item, studBlock);//NOTE loaded  in JSON File - Fist migrate  is done
					}
				}
			}
			catch
			{
			}
		}

		public static void Migrate(DataClasses.DefaultConfig.DefaultOpeningFrameInfoBase openingConfig, CustomConnectionBase studBlock)
		{
			if (!EnableMigrate)
			{
				return;
			}

			//CheckForNull obsolete=>custom move
			try
			{
				if (openingConfig.TopCrippleBlock == null)
				{
					openingConfig.TopCrippleBlock = new TopCrippleBlock
					{
						Settings = new TopCrippleSettings
						{
							DiagonalOffset = openingConfig.TopCrippleDiagonalOffset,
							PanelType = openingConfig.TopCriplePanelType,
							DiagonalPlacing = openingConfig.DiagonalPlacingTopCripple,
							DistributeBySpacing = openingConfig.TopCrippleDistributeBySpacing,
							Rotate180 = openingConfig.Rotate180TopCripple,
							SpacingType = openingConfig.CripleSpacingType,
							StudCount = openingConfig.TopCrippleStudCount,
							Spacing = openingConfig.TopCrippleStudSpacing,
							UseTrimmerFamilyForTopCripples = openingConfig.UseTrimmerFamilyForTopCripples
						}
					};
					// The stud block is copied through XML so each cripple block owns its
					// connection. Without a stud block, the left custom king connection is copied
					// instead.
					if (studBlock != null)
					{
						openingConfig.TopCrippleBlock.CustomConnection = EltaTo.Revit.FramingExtensions4D.Classes.Utils.ObjectCopier.CloneXML(studBlock);
					}
					else
					{
						openingConfig.TopCrippleBlock.CustomConnection = openingConfig.CustomKingType.CustomKingTypeLeft.CloneXML();
					}

					if (openingConfig.TopCrippleBlock.Settings.UseTrimmerFamilyForTopCripples)
					{
						// The trimmer type is the type of the first item in the left custom top
						// trimmer connection. The null-conditional chain passes null when any link
						// is missing.
						SetTrimmerTypesForStudBlock(openingConfig.TopCrippleBlock.CustomConnection, openingConfig?.CustomTopTrimmerType?.Left?.Definition?.Items?.FirstOrDefault()?.TypeDefinition);
					}
				}
				// Top and bottom share one try, so an exception while building the top block also
				// leaves the bottom block null.
				if (openingConfig.BottomCrippleBlock == null)
				{
					// The connection set in this initializer is replaced by the copy chosen just
					// below.
					openingConfig.BottomCrippleBlock = new BottomCrippleBlock
					{
						CustomConnection = studBlock.CloneXML(),
						Settings = new BottomCrippleSettings
						{
							DistributeBySpacing = openingConfig.BottomCrippleDistributeBySpacing,
							Rotate180First = openingConfig.Rotate180BottomCripple,
							StudCount = openingConfig.BottomCrippleStudCount,
							Spacing = openingConfig.BottomCrippleStudSpacing,
							SpacingType = openingConfig.CripleSpacingType,
							UseTrimmerFamilyForTopCripples = openingConfig.UseTrimmerFamilyForBottomCripples
						}
					};
					if (studBlock != null)
					{
						openingConfig.BottomCrippleBlock.CustomConnection = EltaTo.Revit.FramingExtensions4D.Classes.Utils.ObjectCopier.CloneXML(studBlock);
					}
					else
					{
						openingConfig.BottomCrippleBlock.CustomConnection = openingConfig.CustomKingType.CustomKingTypeLeft.CloneXML();
					}
					// Bottom cripples also take their trimmer type from the top trimmer
					// connection. The settings field read here holds the bottom flag copied above.
					if (openingConfig.BottomCrippleBlock.Settings.UseTrimmerFamilyForTopCripples)
					{
						SetTrimmerTypesForStudBlock(openingConfig.BottomCrippleBlock.CustomConnection, openingConfig?.CustomTopTrimmerType?.Left?.Definition?.Items?.FirstOrDefault()?.TypeDefinition);
					}
				}
			}
			catch
			{
			}
		}

		private static void SetTrimmerTypesForStudBlock(CustomConnectionBase block, DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.SerializedTypeByDepth topBottomTrimmerType)
		{
			try
			{
				// Each item gets its own new SerializedTypeByDepth built from the given type, not
				// a shared instance.
				block.Definition.Items.ForEachExt(x => { x.TypeDefinition = new DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.SerializedTypeByDepth(topBottomTrimmerType); });
			}
			catch
			{
				//ignore
			}
		}

		public static void MigrateNoFrame(DataClasses.DefaultConfig.OpeningModel.Configurations.DefaultOpeningFrameInfo openingConfig)
		{
			//CheckForNull obsolete=>custom move
			try
			{
				// Replaces any existing blocks, unlike Migrate, which fills only null ones.
				openingConfig.TopCrippleBlock = new TopCrippleBlock { Settings = new TopCrippleSettings(), CustomConnection = new CustomConnectionBase() };
				openingConfig.BottomCrippleBlock = new BottomCrippleBlock { Settings = new BottomCrippleSettings(), CustomConnection = new CustomConnectionBase() };
			}
			catch//MigrateTopBottomCripplesToCustomJoins
			{
			}
		}
	}
}
