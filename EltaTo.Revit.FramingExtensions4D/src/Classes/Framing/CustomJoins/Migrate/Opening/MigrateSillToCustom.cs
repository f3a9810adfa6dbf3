/*
 * Converts sills that still use an obsolete predefined sill type into custom join connections
 * built from the sill's layered types. Migrate walks a frame opening. For a joined opening it also
 * walks each single opening and then the sill pool's shared segments. MigrateSill and
 * MigrateJoined each load the relevant layered types into _sillLayeredTypes through Init and then
 * call GetCustomFromObsoleteManual, which reads that field. That method builds an upright stack
 * with ConvertNonRotated and a rotated group with ConvertRotated. Each converted sill is switched
 * to CustomSillType, so a later pass skips it. Every stage swallows exceptions, so a failure stops
 * only the stage it happens in.
 */
using System;
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening
{
	public class MigrateSillToCustom
	{
        /// <summary>
        /// Read by GetCustomFromObsoleteManual and GetSillRotate180ForMigration. Init overwrites it
        /// before each conversion, so it holds the layered types of the last sill converted through
        /// this instance.
        /// </summary>
        SillLayeredTypes<SerializedTypeByDepth> _sillLayeredTypes;
        /// <summary>
        /// Leaves _sillLayeredTypes null. GetSillRotate180ForMigration then falls back to false,
        /// and GetCustomFromObsoleteManual returns a connection with only its configuration name,
        /// because the Types indexing throws and is swallowed.
        /// </summary>
        public MigrateSillToCustom()
        {

        }
        public MigrateSillToCustom(SillLayeredTypes<SerializedTypeByDepth> sillLayeredTypes)
        {
            Init(sillLayeredTypes);
        }
        private void Init(SillLayeredTypes<SerializedTypeByDepth> sillLayeredTypes)
        {
            _sillLayeredTypes = sillLayeredTypes;
        }

        /// <summary>
        /// The opening's own sill is migrated first, then the joined part. Separate try blocks mean
        /// a failure on the own sill does not stop the joined part, and a failure on the shared
        /// segments keeps the single openings already converted.
        /// </summary>
        public void Migrate(FrameOpening fOpening)
        {
            //MigrateSill

            try
            {
                // A fresh instance is used because MigrateSill calls Init with the opening's own
                // layered types, so this instance's _sillLayeredTypes is left untouched.
                var migrate = new MigrateSillToCustom();
                migrate.MigrateSill(fOpening.OpeningSill, fOpening);
            }
            catch
            {
                //ignore
            }
            try
            {
                //MigrateJoined

                if (fOpening.IsJoinedOpening())
                {
                    foreach (var item in fOpening.GetSingleFrameOpenings(false))
                    {
                        // Each single opening runs through the whole of Migrate, so its own sill
                        // is converted the same way.
                        Migrate(item);
                    }
                    try
                    {
                        // Shared segments go through this instance, and MigrateJoined replaces
                        // _sillLayeredTypes with each segment's own layered types before
                        // converting it.
                        foreach (var joined in fOpening.JoinedOpening.SillPool.SharedSegments)
                        {
                            MigrateJoined(joined);
                        }
                    }
                    catch//catch for
                    {
                        //ignore
                    }
                }
            }
            catch
            {
                //ignore
            }
        }
        /// <summary>
        /// Converts a shared segment sill of a joined opening. The result goes to the segment's
        /// SillSettings.CustomConnection, not to the opening settings.
        /// </summary>
        void MigrateJoined(SharedSegmentAndSill joinedSill)
        {
			try
			{
				if (!joinedSill.IsCustom())
				{
					// Init comes first because GetCustomFromObsoleteManual reads
					// _sillLayeredTypes. The conversion must also read Sill.SillType before the
					// next line overwrites it with CustomSillType.
					Init(joinedSill.SillSettings.SillLayeredTypes);
					joinedSill.SillSettings.CustomConnection = GetCustomFromObsoleteManual(joinedSill.Sill.SillType);
					joinedSill.Sill.SillType = OpeningSillType.CustomSillType;
					// The sill and its settings are both set so they report the same
					// CustomSillType.
					joinedSill.SillSettings.SillType = OpeningSillType.CustomSillType;
				}
			}
			catch
			{

			}
		}
        /// <summary>
        /// Converts the single opening's sill, storing the result in the
        /// opening settings.
        /// </summary>
        public void MigrateSill(OpeningSill sill, FrameOpening fOpening)
        {
			try
			{
				// Sills that are already custom are skipped, so migrating the same opening again
				// changes nothing.
				if (!sill.SillType.IsCustomSill())
				{
					// Same order as MigrateJoined: load the opening's layered types, convert while
					// SillType still holds the obsolete value, then mark the sill and its settings
					// as custom.
					Init(fOpening.OpeningSettings.SillLayeredTypes);
					fOpening.OpeningSettings.CustomSillType = GetCustomFromObsoleteManual(sill.SillType);
					sill.SillType = OpeningSillType.CustomSillType;
					fOpening.OpeningSettings.SillType = OpeningSillType.CustomSillType;
				}
			}
			catch
			{
				//ignore
			}
		}
        /// <summary>
        /// Builds a connection named after the obsolete type's description from the first three
        /// layered types. If _sillLayeredTypes is null or holds fewer than three types, the
        /// indexing throws, the exception is swallowed, and the connection comes back with its name
        /// but no items.
        /// </summary>
        public CustomConnectionBase GetCustomFromObsoleteManual(OpeningSillType obsoleteSillType)
        {
			var joinConnection = new CustomConnectionBase();
            joinConnection.Definition.ConfigurationName = obsoleteSillType.GetDescription();

            try
            {

                //Convert Non Rotated Items

                var from1 = _sillLayeredTypes.Types[0];
                // GetSillRotate180ForMigration is called with 1, 2 and 3 for the types at
                // positions 0, 1 and 2. The rotated group uses 2 for both of its types.
                var angled = _sillLayeredTypes.Types[1];
                var from3 = _sillLayeredTypes.Types[2];
				// The Y count sets how many upright items ConvertNonRotated emits. S0Y0X
				// additionally asks for the zero-count item at the end of that list.
				var countInYDirection = obsoleteSillType.GetCountInYDirectionFirst();
				//NOTE same as in FRameMaker tool
				var convertedNonRotated = ConvertNonRotated(countInYDirection,
                    new SerializedTypeAndRotate(from1, GetSillRotate180ForMigration(1)),
                    new SerializedTypeAndRotate(angled, GetSillRotate180ForMigration(2)),
                    new SerializedTypeAndRotate(from3, GetSillRotate180ForMigration(3)),
                    obsoleteSillType == OpeningSillType.S0Y0X);
                // Upright items go into Items ahead of the rotated ones added below.
                joinConnection.Definition.Items.AddRange(convertedNonRotated);



                //Convert Rotated Items

                var countInXDirectionFirst = obsoleteSillType.GetCountAndSindeInXDirectionFirst(out FrameSide frameSide); //1 SOY1XL, 1 SOY1XR,  1SOY1XC
				//NOTE same as in FRameMaker tool

				var convertedRotated = ConvertRotated(countInXDirectionFirst, frameSide,
                    new SerializedTypeAndRotate(angled, GetSillRotate180ForMigration(2)),
                    new SerializedTypeAndRotate(from1, GetSillRotate180ForMigration(2)));

                // ConvertRotated returns an empty list when the X count is zero or the side has no
                // case, so the definition may hold only upright items.
                joinConnection.Definition.Items.AddRange(convertedRotated);

            }
            catch
            {
                //ignore
            }
            // After a failure above, the connection still carries its configuration name and
            // whatever items were appended before the exception.
            return joinConnection;
        }

        /// <summary>
        /// Takes the layered types' rotate flag for the index, or false when _sillLayeredTypes is
        /// null, and inverts it in the steel tool. Example: GetRotate gives true, so the result is
        /// false in the steel tool and true otherwise.
        /// </summary>
        public bool GetSillRotate180ForMigration(int index)
        {
            bool rotate = _sillLayeredTypes?.GetRotate(index) ?? false;
            if (GLOBAL_STATE.IsSteelTool())
            {
                rotate = !rotate;//WHY??? MAGIC
            }
            return rotate;
        }
        /// <summary>
        /// Builds items with Rotate90 set from the X count and the side, all using the type
        /// parameter. A count of zero or less, or a side without a case, gives an empty list. Left
        /// and Right make one item carrying the whole count; Center and Sided make one item with
        /// Count 1 per unit.
        /// </summary>
        private static List<CustomJoinItemWithType> ConvertRotated(int countInXDirectionFirst, FrameSide side, SerializedTypeAndRotate type, SerializedTypeAndRotate specialType)
        {
            var listConverted = new List<CustomJoinItemWithType>();

            if (countInXDirectionFirst > 0)
            {
                switch (side)
                {
                    case FrameSide.Left:
                        {
                            var from1 = CreateRotated(type);
                            from1.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Internal;
                            from1.JoinItemDefinition.Count = countInXDirectionFirst;
                            listConverted.Add(from1);
                        }
                        break;
                    case FrameSide.Right:
                        {
                            var from1 = CreateRotated(type);
                            from1.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.External;
                            // This replaces the Rotate180 copied from the type in CreateRotated,
                            // so on the right side the flag depends only on the steel-tool state.
                            from1.JoinItemDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();//NOTE wmagic
                            from1.JoinItemDefinition.Count = countInXDirectionFirst;
                            listConverted.Add(from1);
                        }
                        break;
                    case FrameSide.Center:
                        {
                            //NOTE

                            //for countInXDirectionFirst=2                                        for countInXDirectionFirst > 2
                            //Ok if Rotate180 =!  timber                                          timber
                            //Not if Rotate180 ==  timber                                         timber
                            //Ok if Rotate180 != borer                                            centerExternal Rotate180
                            //Ok if Rotate180 == borer + ctrlEXRotate180=true;                    centerExternal Rotate180
                            //==================================================================  centerExternal
                            for (var i = 0; i < countInXDirectionFirst; i++)
                            {
                                // For a count of 3 this yields CenterInternal, then two
                                // CenterExternal items, each joined to the one before it.
                                if (i == 0)
                                {
                                    var dirInternal = CreateRotated(type);
                                    dirInternal.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.CenterInternal;
                                    dirInternal.JoinItemDefinition.Count = 1;
                                    // With a single item the type's own Rotate180 stays. From two
                                    // items on, the first item's flag is replaced by the
                                    // steel-tool state.
                                    if (countInXDirectionFirst > 1)//NOTE WMAGIC
                                    {
                                        dirInternal.JoinItemDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                                    }
                                    listConverted.Add(dirInternal);
                                }
                                else
                                {
                                    //NOTE if specialtype is present however I don't know of  internal type
                                    var dirExternal = CreateRotated(type);
                                    dirExternal.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.CenterExternal;
                                    dirExternal.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                                    dirExternal.JoinItemDefinition.Count = 1;
                                    listConverted.Add(dirExternal);
                                }
                            }
                        }
                        break;
                    case FrameSide.Sided:
                        {
                            //NOTE
                            //for countInXDirectionFirst=3                                                                      for countInXDirectionFirst > 3
                            //Ok if Rotate180 =!  timber                                                                        !Not OK if CM:master;
                            //Not if Rotate180 ==  timber                                                                       CS:calculated by counting master 1, The master is marked with *
                            //==================================================================================================CM:CS:master;
                            //==================================================================================================CM:CS:master;

                            for (var i = 0; i < countInXDirectionFirst; i++)
                            {
                                // For a count of 4 this yields Internal, then External, then two
                                // Center items. The External item and the Center items are joined
                                // to the previous one, and External takes its Rotate180 from the
                                // steel-tool state.
                                if (i == 0)
                                {
                                    var dirInternal = CreateRotated(type);
                                    dirInternal.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Internal;
                                    dirInternal.JoinItemDefinition.Count = 1;
                                    listConverted.Add(dirInternal);
                                }
                                else if (i == 1)
                                {
                                    var dirExternal = CreateRotated(type);
                                    dirExternal.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.External;
                                    dirExternal.JoinItemDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();//NOTE WMAGIC
                                    dirExternal.JoinItemDefinition.Count = 1;
                                    dirExternal.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                                    listConverted.Add(dirExternal);
                                }
                                else
                                {
                                    //NOTE if specialtype is present however I don't know of  internal type, special type could be as well calculated by countInXDirectionFirst-3

                                    var dirExternal = CreateRotated(type);
                                    dirExternal.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Center;
                                    dirExternal.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                                    dirExternal.JoinItemDefinition.Count = 1;
                                    listConverted.Add(dirExternal);
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            return listConverted;
        }
        /// <summary>
        /// Builds the upright stack with one Count 1 item per unit of countInYDirection. The first
        /// item uses fs1, the second fs2, and every further one fs3, each with that pair's
        /// Rotate180. Example: a count of 4 gives fs1, fs2, fs3, fs3; a count of zero or less gives
        /// no stack items.
        /// </summary>
        private static List<CustomJoinItemWithType> ConvertNonRotated(int countInYDirection, SerializedTypeAndRotate fs1, SerializedTypeAndRotate fs2, SerializedTypeAndRotate fs3, bool isEmpty)
        {
            var listConverted = new List<CustomJoinItemWithType>();

            //NOTE
            //Same for countInYDirection=1  | For countInYDirection=2                                 | countInYDirection=3 | countInYDirection>3 always fs1-fs2 | fs3
            //Ok  Rotate180=!                | fs1-fs2 OK if Rotate180 = ! for both                     | fs1-fs2-fs3         | Ok                                  
            //NOT if Rotate180==             | NOT if Rotate180 == for one of them                      | NOT                 | Ok(does not fit in Slider Maker)                      
            // Calculated singleType on S0   | Calculated singleType on S0  is fs1 on top and fs3 below | Ok                  | Ok



            if (countInYDirection > 0)
            {
                for (int i = 0; i < countInYDirection; i++)
                {
                    var item = CreateStandart();
                    item.JoinItemDefinition.Count = 1;
                    if (i == 0)
                    {
					    item.TypeDefinition = fs1.Type;
					    item.JoinItemDefinition.Rotate180 = fs1.Rotate180;
                    }
                    else if (i == 1)
                    {
					    item.TypeDefinition = fs2.Type;
					    item.JoinItemDefinition.Rotate180 = fs2.Rotate180;
                    }
                    else
                    {
					    item.TypeDefinition = fs3.Type;
					    item.JoinItemDefinition.Rotate180 = fs3.Rotate180;
                    }
                    listConverted.Add(item);
                }
            }

            // Adds one extra item with Count 0, fs1's type and fs1's flag, after any stack items.
            if (isEmpty)//Double Empty S0_2x4Y
            {
                var doubleEmpty = CreateStandart();
                doubleEmpty.JoinItemDefinition.Count = 0;
                doubleEmpty.TypeDefinition = fs1.Type;
                doubleEmpty.JoinItemDefinition.Rotate180 = fs1.Rotate180;
                listConverted.Add(doubleEmpty);
            }

            return listConverted;
        }

		/// <summary>
		/// The nested initializer sets members on the JoinItemDefinition the new item already holds
		/// rather than creating a new one, so that instance must exist after construction.
		/// </summary>
		private static CustomJoinItemWithType CreateRotated(SerializedTypeAndRotate type)
		{
            return new CustomJoinItemWithType
			{
				JoinItemDefinition = { Position = JoinItemPossition.Standart, Rotate90 = true, Rotate180 = type.Rotate180 },
				TypeDefinition = type.Type
			};
		}
		/// <summary>
		/// TypeDefinition is left unset; callers assign it along with Count and Rotate180.
		/// </summary>
		private static CustomJoinItemWithType CreateStandart()
		{
            return new CustomJoinItemWithType
			{
				JoinItemDefinition = { Position = JoinItemPossition.Standart, Rotate90 = false, RotatedPosition = JoinItemRotatedPositionType.Center }//NOTE Center Important for First
			};
		}
        /// <summary>
        /// When  opening is loaded from file.
        /// </summary>
        public static void MigrateFrameOpeningSillFromObsoleteManualToCustomJoins(FrameInfoOpeningConfig openingConfig)
        {
            //CheckForNull obsolete=>custom move
            try
            {
                // Unlike MigrateSill, this converts whatever SillType holds without checking it.
                // It replaces only the Definition of the existing CustomSillType, so that object
                // must exist; otherwise the exception is swallowed and SillType stays as it was.
                var migrate = new MigrateSillToCustom(openingConfig.SillLayeredTypes);
                openingConfig.CustomSillType.Definition = migrate.GetCustomFromObsoleteManual(openingConfig.SillType).Definition;
                openingConfig.SillType = OpeningSillType.CustomSillType;
            }
            catch
            {
               // ignore
            }
        }
    }
}
