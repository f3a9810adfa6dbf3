/*
 * Reads the value of a sort-and-mark parameter from a Revit element and returns it as a plain
 * object, either for ordering elements or for building marks. GetParameterValue first uses
 * GetParameterElementSource to find which element holds the value: the instance, its type, family,
 * host, host type or space. It then picks one path in this order: a value provider, a configured
 * enum lookup, a read by storage type with rounding, or a calculated value such as position,
 * level, room or gravity point. Position values come from the element's location point, or the
 * start of its location curve, reduced to one signed axis.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using EltaTo.Geometry;
using EltaTo.Revit.UnitUtilities;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
	/// <summary>
	/// Instances are built fluently: Create, then the Set calls, each of which returns the same
	/// reader.
	/// </summary>
	public class SMParameterReader
	{
		private List<Element> _elements;
		/// <summary>
		/// Optional. When it is null, the gravity point parameter yields the fixed string "0;0;0;0"
		/// instead of a computed value.
		/// </summary>
		private ISMGravityPointCalculator _gravityPointCalculator;

		private SMParameterReader()
		{
		}

		public static SMParameterReader Create() => new SMParameterReader();

		public SMParameterReader SetElements(List<Element> elements)
		{
			_elements = elements;
			return this;
		}

		/// <summary>
		/// Replaces any list given earlier to SetElements with a new list that holds only this
		/// element.
		/// </summary>
		public SMParameterReader SetElement(Element element)
		{
			_elements = new List<Element> { element };
			return this;
		}

		public SMParameterReader SetGravityPointCalculator(ISMGravityPointCalculator gravityPointCalculator)
		{
			_gravityPointCalculator = gravityPointCalculator;
			return this;
		}

		/// <summary>
		/// Turns a null from GetParameterValue into DBNull.Value.
		/// SMParameterWriter.SetParameterValueFromDBValue tests for DBNull and writes it back as a
		/// null string.
		/// </summary>
		public object GetParameterValueAsDBValue(Element element, SMParameter param, SMConfig config, List<Document> linkedDocuments, bool forOrdering = false)
		{
			var value = this.GetParameterValue(element, param, config, linkedDocuments, forOrdering);

			if (value != null)
				return value;

			return DBNull.Value;
		}

		/// <summary>
		/// A null source ends the call before the value provider is consulted. The provider
		/// receives the original element, not the resolved source. Any case below that matches
		/// nothing, throws, or breaks out of the switch ends at the final return null.
		/// </summary>
		public object GetParameterValue(Element element, SMParameter param, SMConfig config, List<Document> linkedDocuments, bool forOrdering = false)
		{
			bool isShared = false;

			// isShared is set only for instance and type sources. It is then passed to the
			// parameter indexer so that shared parameters are matched.
			var source = GetParameterElementSource(param, element, ref isShared);

			if (source == null)
				return null;

			if (param.ValueProvider != null)
				return param.ValueProvider.Provide(element);

			if (config.IsConfigurableParameter(param))
			{
				return GetConfigurableParameterValue(param, isShared, config, source, element);
			}
			else
			{
				switch (param.Type)
				{
					case SMParameter.ParameterType.Parameter:
					case SMParameter.ParameterType.BuildInParameter:
						{
							//Ieskoma ir randama parametro reikme
							Parameter parameter = param[source, false, isShared, true];
							// A parameter missing on the source gives null, the same result as an
							// unresolved source.
							if (parameter == null)
								return null;

							switch (param.StorageType)
							{
								case SMParameter.ParameterStorageType.Double:
									if (parameter.Definition.GetDataType() == SpecTypeId.Volume)
									{
										//Gali buti, kad reikmes bus saugomos su truputiuku mazesniu skaiciavimo tikslumu,
										//todel praeita suapvalinimas, tai atlikti pries saugant, kad butu uztikrinama, jog 
										//kitu karto uzkrovus projekta rusiavimo rezultatai
										//bus identiski nuo ankstesniu. 6 skaiciai - tai maksimalus tikslumas cubic metram.
										if (config.UseProjectUnitRounding)
											return Math.Round(parameter.CovertFromApiWithRounding(property: true), 6);
										else
											return Math.Round(parameter.AsDouble().To_Parameter_Dut(parameter), 6);
									}
									else
									{
										// Non-volume doubles are rounded to 3 decimals for the
										// same reason given above for volumes. For example,
										// 2.34567 in display units becomes 2.346.
										if (config.UseProjectUnitRounding)
											return Math.Round(parameter.CovertFromApiWithRounding(property: true), 3);
										else
											return Math.Round(parameter.AsDouble().To_Parameter_Dut(parameter), 3);
									}
								// For integer storage, the length and computed-area built-ins
								// return the formatted display string rather than the raw integer.
								case SMParameter.ParameterStorageType.Integer:
									if ((BuiltInParameter)param.BiP == BuiltInParameter.CURVE_ELEM_LENGTH)
										return parameter.AsValueString();

									else if ((BuiltInParameter)param.BiP == BuiltInParameter.HOST_AREA_COMPUTED)
										return parameter.AsValueString();

									else
										return parameter.AsInteger();

								case SMParameter.ParameterStorageType.String:
									return parameter.AsString();

								// The display type chooses the form of the value: the raw integer
								// id, or the name of the referenced element. Any other display
								// type breaks out of the switch and yields null.
								case SMParameter.ParameterStorageType.ElementId:
									// Handle cases when numeric type is set to String
									switch (param.DisplayType)
									{
										case SMParameter.ParameterStorageType.Integer:
											// Convert the ElementId to its integer value directly
											return parameter.AsElementId()
															.IntOrLong();
										case SMParameter.ParameterStorageType.String:
											// Get the element associated with this ID
											Element internaleElement = element.Document.GetElement(parameter.AsElementId());
											// The referenced element is looked up in
											// element.Document. An id that resolves to nothing
											// gives an empty string rather than null.
											if (internaleElement != null)
												return internaleElement.Name;  // Return name for strings
											else
												return "";  // Return empty if no associated element

										default:
											break;
									}
									break;
							}

							break;
						}
					case SMParameter.ParameterType.Calculated:
						{
							if (param == config.PredefinedParameters.ParameterGravityPoint)
							{
								// Returns the "0;0;0;0" fallback both when no calculator is set
								// and when the calculator returns null.
								return _gravityPointCalculator?.Compute(element) ?? "0;0;0;0";
							}
							else if (param == config.PredefinedParameters.ParameterPositionMinusZ ||
								param == config.PredefinedParameters.ParameterPositionX ||
								param == config.PredefinedParameters.ParameterPositionMinusX ||
								param == config.PredefinedParameters.ParameterPositionY ||
								param == config.PredefinedParameters.ParameterPositionMinusY ||
								param == config.PredefinedParameters.ParameterPositionZ)
							{
								// Position parameters give the signed coordinate converted to a
								// visible length string. For example, a location at X = 5 feet
								// with ParameterPositionMinusX gives -5 feet before conversion. An
								// element without a usable location gives null.
								double? value = GetElementSortPoint(element, param, config);

								if (value == null)
									return null;

								return MyUnit.ConvertLengthFromApiToVisibleStringValue(value.GetValueOrDefault(), element.Document, false);
							}
							else if (param == config.PredefinedParameters.ParameterByModelLines)
							{
								// forOrdering is passed through, so the config can return a
								// different mark when the value is used for ordering.
								return config.GetPickSortCurvesDataMark(element, forOrdering);
							}
							else if (param == config.PredefinedParameters.ParameterHostLevel)
							{
								var host = element.GetHostElement();
								// An element without a host leaves this branch and ends at the
								// final null.
								if (host != null)
								{
									var hostInfo = new ElementInfoCS(host, true);
									return hostInfo.Level;
								}
							}
							else if (param == config.PredefinedParameters.ParameterLevelName)
							{
								try
								{
									// Assemblies are flagged to GetLevelName. Any exception is
									// swallowed, and the result is then null.
									return element.GetLevelName(element is AssemblyInstance);
								}
								catch (Exception) { }
							}
							else if (param == config.PredefinedParameters.ParameterLevelNumber)
							{
								try
								{
									string levelName = element.GetLevelName(element is AssemblyInstance);
									if (levelName != null)
									{
										// Get only last numeric part of the ParameterLevelName
										string number = "";

										bool hasStartedGetingDigits = false;
										// Scans from the end of the name. Characters are skipped
										// until a digit or '-' appears, then collected until the
										// next other character. "Level 12" gives 12, "B-2" gives
										// -2, and "3rd floor" gives 3. "L1-02" collects "1-02",
										// which fails to parse and gives null.
										for (int i = levelName.Length - 1; i >= 0; i--)
										{
											char c = levelName[i];
											if (char.IsNumber(c) || c == '-')
											{
												number = c + number;
												hasStartedGetingDigits = true;
											}
											else if (hasStartedGetingDigits)
											{
												break;
											}
										}

										// Try to parse the extracted number
										int numericValue = 0;
										if (int.TryParse(number, out numericValue))
										{
											return numericValue;
										}
										else
										{
											return null;
										}
									}
								}
								catch (Exception) { }
							}
							else if (param == config.PredefinedParameters.ParameterElementUniqueId)
							{
								try
								{
									return element.UniqueId;
								}
								catch (Exception) { }
							}
							else if (param == config.PredefinedParameters.ParameterLevelElevation)
							{
								try
								{
									var level = element.GetLevel(element is AssemblyInstance);
									if (level != null)
									{
										// The level elevation is converted from internal units to
										// the document's length units and rounded to 2 decimals.
										return Math.Round(level.Elevation.Document_Length_DUT_FromApi(level.Document), 2);
									}
								}
								catch (Exception) { }
							}
							else if (param == config.PredefinedParameters.ParameterRoomName ||
									 param == config.PredefinedParameters.ParameterRoomNumber ||
									 param == config.PredefinedParameters.ParameterRoomId)
							{
								try
								{
									// The candidate space is chosen in order: the element itself
									// if it is a Space; then a FamilyInstance's own space; then,
									// for an Area with a point location, the space at that point,
									// using the element's phase when it has one.
									Space space = null;
									if (element is Space)
									{
										space = element as Space;
									}
									if (element is FamilyInstance)
									{
										var familyInstance = element as FamilyInstance;
										try
										{
											if (familyInstance.Space != null)
											{
												space = familyInstance.Space;
											}
										}
										catch (Exception) { }
									}
									if (element is Area && element.Location is LocationPoint)
									{
										var phase = element.GetPhase();
										if (phase != null)
											space = element.Document.GetSpaceAtPoint(((LocationPoint)element.Location).Point, phase);
										else
											space = element.Document.GetSpaceAtPoint(((LocationPoint)element.Location).Point);
									}

									// The room from GetRoom, which also searches the linked
									// documents, wins. The space's room is used only when GetRoom
									// returns null.
									var room = element.GetRoom(linkedDocuments);

									if (room == null && space != null)
									{
										if (space.Room != null)
										{
											room = space.Room;
										}
										else
										{
											// A space with no room falls back to its associated
											// room number or name parameter. ParameterRoomId has
											// no such fallback and yields null.
											if (param == config.PredefinedParameters.ParameterRoomNumber)
											{
												var p = space.GetParameter(BuiltInParameter.SPACE_ASSOC_ROOM_NUMBER);
												if (p != null)
													return p.AsString();
											}
											else if (param == config.PredefinedParameters.ParameterRoomName)
											{
												var p = space.GetParameter(BuiltInParameter.SPACE_ASSOC_ROOM_NAME);
												if (p != null)
													return p.AsString();
											}
										}
									}

									if (room != null)
									{
										if (param == config.PredefinedParameters.ParameterRoomId)
										{
											// The room id is returned as the string form of its
											// integer value, not as a number.
											return room.Id.IntOrLong()
														  .ToString();
										}
										else if (param == config.PredefinedParameters.ParameterRoomNumber)
										{
											var p = room.GetParameter(BuiltInParameter.ROOM_NUMBER);
											if (p != null)
												return p.AsString();
										}
										else if (param == config.PredefinedParameters.ParameterRoomName)
										{
											var p = room.GetParameter(BuiltInParameter.ROOM_NAME);
											if (p != null)
												return p.AsString();
										}
									}
								}
								catch (Exception) { }
							}
							else if (param == config.PredefinedParameters.ParameterToRoomName ||
									 param == config.PredefinedParameters.ParameterFromRoomNumber ||
									 param == config.PredefinedParameters.ParameterFromRoomName ||
									 param == config.PredefinedParameters.ParameterToRoomNumber)
							{
								try
								{
									// Only family instances, such as doors and windows, have from
									// and to rooms here. Every other element yields null. The
									// rooms are taken in the instance's own phase.
									if (element is FamilyInstance)
									{
										var familyInstance = element as FamilyInstance;

										Room r = null;

										Phase phase = familyInstance.GetPhase();

										if (param == config.PredefinedParameters.ParameterFromRoomNumber || param == config.PredefinedParameters.ParameterFromRoomName)
										{
											r = familyInstance.get_FromRoom(phase);
										}

										if (param == config.PredefinedParameters.ParameterToRoomNumber || param == config.PredefinedParameters.ParameterToRoomName)
										{
											r = familyInstance.get_ToRoom(phase);
										}

										if (r != null)
										{
											if (param == config.PredefinedParameters.ParameterFromRoomNumber || param == config.PredefinedParameters.ParameterToRoomNumber)
											{
												var p = r.GetParameter(BuiltInParameter.ROOM_NUMBER);
												if (p != null)
													return p.AsString();
											}
											else if (param == config.PredefinedParameters.ParameterFromRoomName || param == config.PredefinedParameters.ParameterToRoomName)
											{
												var p = r.GetParameter(BuiltInParameter.ROOM_NAME);
												if (p != null)
													return p.AsString();
											}
										}
									}
								}
								catch (Exception) { }
							}

							break;
						}
				}
			}

			return null;
		}

		/// <summary>
		/// Only Parameter and BuildInParameter types with Integer storage are handled. The integer
		/// is used as an index into the marks of the enum configured for this parameter ID, so 2
		/// returns Marks[2]. Every other type or storage yields null.
		/// </summary>
		private object GetConfigurableParameterValue(
					SMParameter param,
					bool isShared,
					SMConfig config,
					Element source,
					Element initialElement)
		{
			try
			{
				switch (param.Type)
				{
					case SMParameter.ParameterType.Parameter:
					case SMParameter.ParameterType.BuildInParameter:
						{
							//Ieskoma ir randama parametro reikme
							Parameter parameter = param[source, false, isShared, true];

							if (parameter == null)
								return null;

							int value = 0;

							switch (param.StorageType)
							{
								case SMParameter.ParameterStorageType.Integer:
									value = parameter.AsInteger();
									break;
								default:
									return null;
							}

							string returnVal = "";

							// In wall subnumbering, the wall's structural-significant flag on the
							// original element picks either the bearing marks or the non-bearing
							// marks. If this lookup throws, the inner catch leaves an empty string
							// as the result.
							if (config.NumberingType == SMNumberingType.WallSubnumberingAndMarking)
							{
								try
								{
									var wallStructFunction = initialElement.GetParameterValueAsBooleanNotNullable(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT);

									var enumType = (SMEnumWallFunction)(config.Enums[param.ID()]);

									returnVal = wallStructFunction ?
										enumType.Marks[Convert.ToInt32(value)] :
										enumType.MarksNonBearing[Convert.ToInt32(value)];
								}
								catch
								{
								}
							}
							else
							{
								// If this lookup throws, the outer catch turns the result into
								// null, not an empty string.
								returnVal = config.Enums[param.ID()].Marks[Convert.ToInt32(value)];
							}

							return returnVal;
						}
				}
			}
			catch (Exception)
			{
			}

			return null;
		}

		/// <summary>
		/// Static, so callers can resolve a source without a reader. isShared is left as passed for
		/// family, host, host type and space sources. Any exception, for example when a lookup on
		/// the element fails, yields a null source.
		/// </summary>
		public static Element GetParameterElementSource(SMParameter param, Element element, ref bool isShared)
		{
			Element source = null;

			try
			{
				switch (param.Source)
				{
					case SMParameter.ParameterSource.Instance:
					case SMParameter.ParameterSource.InstanceShared:
						source = element;
						isShared = param.Source == SMParameter.ParameterSource.InstanceShared;
						break;
					case SMParameter.ParameterSource.Type:
					case SMParameter.ParameterSource.TypeShared:
						source = element.GetObjectTypeAsElement();
						isShared = param.Source == SMParameter.ParameterSource.TypeShared;
						break;

					case SMParameter.ParameterSource.Family:
						// Only a FamilyInstance with a symbol has a family source. Any other
						// element gives null.
						if (element is FamilyInstance)
						{
							var fi = element as FamilyInstance;
							if (fi.Symbol != null)
							{
								source = fi.Symbol.Family;
							}
						}
						break;
					case SMParameter.ParameterSource.Host:
						// HostElement may be null for unhosted elements, and the caller then
						// returns null.
						source = element.GetHostData().HostElement;
						break;

					case SMParameter.ParameterSource.HostType:
						var host = element.GetHostData();
						if (host.HostElement != null)
							source = host.HostElement.GetObjectTypeAsElement();
						break;

					case SMParameter.ParameterSource.Space:
						var info = new ElementInfoCS(element, true);
						// The space source comes from ElementInfoCS, so it matches the space that
						// class finds for the element.
						source = info.Space;
						break;
					default:
						break;
				}
			}
			catch (Exception)
			{
			}
			return source;
		}

		/// <summary>
		/// Returns null only when the element has no point or curve location. A parameter that is
		/// not one of the six position parameters gives 0.
		/// </summary>
		public static double? GetElementSortPoint(Element element, SMParameter param, SMConfig config)
		{
			var point = GetElementLocationPoint(element);
			if (point == null)
				return null;

			double sortPoint = 0;

			if (param == config.PredefinedParameters.ParameterPositionX)
			{
				sortPoint = point.X;
			}
			else if (param == config.PredefinedParameters.ParameterPositionMinusX)
			{
				sortPoint = -point.X;
			}
			else if (param == config.PredefinedParameters.ParameterPositionY)
			{
				sortPoint = point.Y;
			}
			else if (param == config.PredefinedParameters.ParameterPositionMinusY)
			{
				sortPoint = -point.Y;
			}
			else if (param == config.PredefinedParameters.ParameterPositionZ)
			{
				sortPoint = point.Z;
			}
			else if (param == config.PredefinedParameters.ParameterPositionMinusZ)
			{
				sortPoint = -point.Z;
			}

			return sortPoint;
		}

		static XYZ GetElementLocationPoint(Element element)
		{
			XYZ point = null;

			if (element.Location != null)
			{
				if (element.Location is LocationPoint)
				{
					point = ((LocationPoint)element.Location).Point;
				}
				else if (element.Location is LocationCurve)
				{
					// For a curve-based element, the start point (end index 0) stands in for the
					// location.
					point = CurveUtils.GetEndPoint(((LocationCurve)element.Location).Curve, 0);
				}
			}

			return point;
		}

		public static XYZ GetElementPointForSorting(
			Element element,
			SMParameter param,
			SMConfig config)
		{
			var point = GetElementLocationPoint(element);
			return GetElementPointForSortingByConfig(point, param, config);
		}

		/// <summary>
		/// Returns a vector with only the chosen signed axis set. For example, point (3, 4, 5) with
		/// ParameterPositionMinusY gives (0, -4, 0). A null point or a non-position parameter gives
		/// XYZ.Zero.
		/// </summary>
		public static XYZ GetElementPointForSortingByConfig(
			XYZ point,
			SMParameter param,
			SMConfig config)
		{
			XYZ result = XYZ.Zero;

			if (point != null)
			{
				if (param == config.PredefinedParameters.ParameterPositionX)
				{
					result = new XYZ(point.X, 0, 0);
				}
				else if (param == config.PredefinedParameters.ParameterPositionMinusX)
				{
					result = new XYZ(-point.X, 0, 0);
				}
				else if (param == config.PredefinedParameters.ParameterPositionY)
				{
					result = new XYZ(0, point.Y, 0);
				}
				else if (param == config.PredefinedParameters.ParameterPositionMinusY)
				{
					result = new XYZ(0, -point.Y, 0);
				}
				else if (param == config.PredefinedParameters.ParameterPositionZ)
				{
					result = new XYZ(0, 0, point.Z);
				}
				else if (param == config.PredefinedParameters.ParameterPositionMinusZ)
				{
					result = new XYZ(0, 0, -point.Z);
				}
			}

			return result;
		}
	}
}
