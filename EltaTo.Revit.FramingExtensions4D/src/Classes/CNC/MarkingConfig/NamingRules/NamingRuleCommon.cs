/*
 * Holds the settings of a framing marking rule. These cover whether members and their positions
 * are marked or printed, which side each mark and projected position goes to, and the lists of
 * side values offered for those choices. Almost every member is a plain settable value with no
 * logic of its own. The three side lists are excluded from XML, so every instance keeps the lists
 * its initializers build.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems;

using EltaTo.ElementUtils;
using Ac.Products;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules
{
	/// <summary>
	/// Obsolete without the error flag only raises a compiler warning, so code using this type
	/// still compiles.
	/// </summary>
	[System.Obsolete( "For new items with marking rules use NamingRuleByParameterCommon" )]
	public class NamingRuleCommon : NamingRule, INotifyPropertyChanged
	{
		/// <summary>
		/// Starts true, as do PrintMembersPositions and the two Include… flags. The remaining bool
		/// auto-properties in this class start false.
		/// </summary>
		public bool MarkMembers { get; set; } = true;
		/// <summary>
		/// Marks element position
		/// </summary>
		private bool _enableMarkPositionMembers = true;
		public bool MarkPositionMembers { get; set; }
		public bool EnableMarkPositionMembers
		{
			get
			{
				return true;
			}
			set
			{
				_enableMarkPositionMembers = value;
			}
		}
		/// <summary>
		/// Prints framing members positions
		/// </summary>
		public bool PrintMembersPositions { get; set; } = true;
		public bool IncludeRotatedPrintElementPositions { get; set; } = true;
		public bool IncludeWithCutEndsPrintElementPositions { get; set; } = true;
		/// <summary>
		/// Works together with MembersPositionsProjectedToSide, which names the side the printed
		/// positions are projected to.
		/// </summary>
		public bool PrintMembersPositionsProjectedToSide { get; set; }

		public bool PrintDetailPositionLines { get; set; }
		/// <summary>
		/// Every side setting in this class defaults to LayoutMarkingSideEnum.Outer.
		/// </summary>
		private LayoutMarkingSideEnum _membersPositionsProjectedToSide = LayoutMarkingSideEnum.Outer;

		public LayoutMarkingSideEnum MembersPositionsProjectedToSide
		{
			get { return _membersPositionsProjectedToSide; }
			set { _membersPositionsProjectedToSide = value; }
		}

		/// <summary>
		/// Left and right positions each have their own switch and target side, separate from the
		/// general MembersPositionsProjectedToSide pair.
		/// </summary>
		public bool ProjectMembersLeftSidePositionsToSide { get; set; }
		public bool ProjectMembersRightSidePositionsToSide { get; set; }
		private LayoutMarkingSideEnum _membersLeftPositionsProjectedToSide = LayoutMarkingSideEnum.Outer;

		public LayoutMarkingSideEnum MembersLeftPositionsProjectedToSide
		{
			get { return _membersLeftPositionsProjectedToSide; }
			set { _membersLeftPositionsProjectedToSide = value; }
		}
		private LayoutMarkingSideEnum _membersRightPositionsProjectedToSide = LayoutMarkingSideEnum.Outer;

		public LayoutMarkingSideEnum MembersRightPositionsProjectedToSide
		{
			get { return _membersRightPositionsProjectedToSide; }
			set { _membersRightPositionsProjectedToSide = value; }
		}
		LayoutMarkingSideEnum _markingSide = LayoutMarkingSideEnum.Outer;

		/// <summary>
		/// Serialized as the enum member's name by XmlSerializer, so renaming an enum member would
		/// break reading rules saved earlier.
		/// </summary>
		public LayoutMarkingSideEnum MarkingSide
		{
			get { return _markingSide; }
			set { _markingSide = value; }
		}
		private LayoutMarkingSideEnum _markPositionSide = LayoutMarkingSideEnum.Outer;

		public LayoutMarkingSideEnum MarkPositionSide
		{
			get { return _markPositionSide; }
			set { _markPositionSide = value; }
		}
		public bool PrintSidePositionArrows { get; set; }
		public bool MoveOverlappingPositionMarks { get; set; }

		/// <summary>
		/// Offers only Outer and Inner. Because it is XmlIgnore it is never written or read, so a
		/// loaded rule keeps this initializer's list.
		/// </summary>
		private List<LayoutMarkingSideEnum> _projectionSides = new List<LayoutMarkingSideEnum>() { LayoutMarkingSideEnum.Outer, LayoutMarkingSideEnum.Inner };
		[XmlIgnore]
		public List<LayoutMarkingSideEnum> ProjectionSides
		{
			get
			{
				return _projectionSides;
			}
			set
			{
				_projectionSides = value;
			}
		}

		/// <summary>
		/// A fixed option list like ProjectionSides, but with Left and Right added. The setter
		/// replaces the whole list, and nothing here checks that MarkingSide is one of its values.
		/// </summary>
		private List<LayoutMarkingSideEnum> _markLabelSides = new List<LayoutMarkingSideEnum>() { LayoutMarkingSideEnum.Left, LayoutMarkingSideEnum.Right, LayoutMarkingSideEnum.Inner, LayoutMarkingSideEnum.Outer };
		[XmlIgnore]
		public List<LayoutMarkingSideEnum> MarkLabelSides
		{
			get
			{
				return _markLabelSides;
			}
			set
			{
				_markLabelSides = value;
			}
		}
		/// <summary>
		/// Only this list includes ByConnectedMember, so that side value is offered for position
		/// marks but not for member labels or projections.
		/// </summary>
		private List<LayoutMarkingSideEnum> _positionMarkLabelSides = new List<LayoutMarkingSideEnum>() { LayoutMarkingSideEnum.Left, LayoutMarkingSideEnum.Right, LayoutMarkingSideEnum.Inner, LayoutMarkingSideEnum.Outer, LayoutMarkingSideEnum.ByConnectedMember };
		[XmlIgnore]
		public List<LayoutMarkingSideEnum> PositionMarkLabelSides
		{
			get
			{
				return _positionMarkLabelSides;
			}
			set
			{
				_positionMarkLabelSides = value;
			}
		}

	}
}
