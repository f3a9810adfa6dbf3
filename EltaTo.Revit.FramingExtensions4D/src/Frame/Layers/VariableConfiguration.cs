/*
 * Records which configurations a layer links as variable and stores that as the text of one XML
 * element.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Frame.Layers
{
	public class VariableConfiguration : IXmlSerializable
	{
		public ConfigurationLinkWithLayer Category { get; set; }

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			reader.ReadStartElement();
			// Matching ignores case. "variable" maps to Frame, and "fixed" or any unknown text
			// maps to None. WriteXml writes the enum name, such as "SheathingPaneling", which
			// reads back to the same value.
			switch (reader.ReadContentAsString().ToLower())
			{
			case "fixed":
				Category = ConfigurationLinkWithLayer.None;
				break;
			case "variable":
			case "frame":
				Category = ConfigurationLinkWithLayer.Frame;
				break;
			case "sheathingpaneling":
				Category = ConfigurationLinkWithLayer.SheathingPaneling;
				break;
			case "both":
				Category = ConfigurationLinkWithLayer.Both;
				break;
			default:
				Category = ConfigurationLinkWithLayer.None;
				break;
			}
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteString(Category.ToString());
		}
	}
}
