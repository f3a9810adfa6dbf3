/*
 * Produces the CNC part number of an element, fetched through CNCElementCollection, as one
 * marking-name piece between Prefix and Suffix. Only GUID, DisplayName, Prefix and Suffix are kept
 * by XmlSerializer. The selection flags and ActualDisplayName are ignored there and come back at
 * their defaults after loading.
 */
using Autodesk.Revit.DB;
using EltaTo.ElementExtentions.StorageClasses.CNC;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
	[Serializable]
	public class CNCPartNumberNI : INamingItem, INotifyPropertyChanged
	{
		/// <summary>
		/// Per-class default identifier; a deserialized GUID attribute overwrites it.
		/// </summary>
		private string _guid = "879B0778-60AE-41D2-BDAE-F3898F1462B6";
		private bool _isSelected;
		private bool _isSelectedInSelected;
		private string _displayName = "CNC Part Number";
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
			// The local copy keeps the null check and the invocation on the same delegate even if
			// subscribers change in between.
			PropertyChangedEventHandler handler = PropertyChanged;
			if ( handler != null )
			{
				handler( this, new PropertyChangedEventArgs( name ) );
			}
		}

		public string GetValue( Element element )
		{

			var partNumber = CNCElementCollection.GetCNCPartNumberOrId( element );

			// A null part number formats as empty, so for Prefix "N", Suffix "-A" the output is
			// "N-A".
			return string.Format( "{0}{1}{2}", Prefix, partNumber, Suffix );
		}


		public bool IsValueEmpty( Element element )
		{
			// Checks GetCNCPartNumber rather than the GetCNCPartNumberOrId value used in GetValue,
			// so the test ignores both the formatting and Prefix and Suffix.
			return string.IsNullOrWhiteSpace( CNCElementCollection.GetCNCPartNumber( element ) );
		}
	}
}
