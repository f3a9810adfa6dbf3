/*
 * Formats the element's FM sort mark, obtained from CNCElementCollection.Get_FMSortMark, between
 * Prefix and Suffix as one marking-name piece. Emptiness is decided on that formatted text with
 * the prefix stripped, so both methods share one source. The selection flags and ActualDisplayName
 * are excluded from XML.
 */
using Autodesk.Revit.DB;
using EltaTo.ElementExtentions.StorageClasses.CNC;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
	[Serializable]
	public class FmSortMarkNI : INamingItem, INotifyPropertyChanged
	{
		/// <summary>
		/// Per-class default identifier; a deserialized GUID attribute takes its place.
		/// </summary>
		private string _guid = "5C3E1B38-393B-4DBF-8D1E-DC25D026B1D8";
		private bool _isSelected;
		private bool _isSelectedInSelected;
		private string _displayName = "FM SortMark";
		private string _prefix = "";
		private string _suffix = "";

		[XmlIgnore]
		public bool IsSelected
		{
			get { return _isSelected; }
			set { _isSelected = value; }
		}
		[XmlIgnore]
		public bool IsSelectedSelected
		{
			get { return _isSelectedInSelected; }
			set { _isSelectedInSelected = value; }
		}
		[XmlAttribute]
		public string GUID
		{
			get
			{
				return _guid;
			}
			set
			{
				_guid = value;
			}
		}
		[XmlAttribute]
		public string DisplayName
		{
			get
			{
				return _displayName;
			}
			set
			{
				_displayName = value;
			}
		}
		[XmlIgnore]
		public string ActualDisplayName
		{
			get
			{
				return _displayName;
			}
		}

		public string Prefix
		{
			get
			{
				return _prefix;
			}

			set
			{
				_prefix = value;
			}
		}

		public string Suffix
		{
			get
			{
				return _suffix;
			}

			set
			{
				_suffix = value;
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged( string name )
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if ( handler != null )
			{
				handler( this, new PropertyChangedEventArgs( name ) );
			}
		}

		public string GetValue( Element element )
		{
			var sortMark = CNCElementCollection.Get_FMSortMark( element );

			// A null sort mark formats as empty, so Prefix "SM" with no mark yields "SM".
			return string.Format( "{0}{1}{2}", Prefix, sortMark, Suffix );
		}

		public bool IsValueEmpty( Element element )
		{
			var value = GetValue( element );
			// Strips a non-blank Prefix wherever it occurs, so a prefix-only result is treated as
			// empty.
			if ( !string.IsNullOrWhiteSpace( Prefix ) && !string.IsNullOrWhiteSpace( value ) )
			{
				value = value.Replace( Prefix, "" );
			}
			// Only the prefix is removed before this test, so a non-blank Suffix makes the item
			// count as not empty even when the sort mark itself is missing.
			return string.IsNullOrWhiteSpace( value );
		}
	}


}
