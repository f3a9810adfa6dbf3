// Stand-in for the maker's platform library Ac.Products: the product description. It is read from
// the plain file "Package.xml" beside the calling assembly (stubs/Ac.Products/Package.xml is copied
// beside every assembly that references this one):
//   <Package Id="..." DisplayName="..." VersionMajor="1" VersionMinor="0" VersionBuild="0" Language="en">
//     <Parameter Key="RibbonTabName" Value="..." />
//     <Component Id="..." DisplayName="..." VersionMajor="1">
//       <Parameter Key="EHelpUrl" Value="..." />
//     </Component>
//   </Package>
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Ac.Products
{
    [XmlRoot("Package")]
    public class Package
    {
        public const string FileName = "Package.xml";

        [XmlAttribute]
        public string Id { get; set; }

        [XmlAttribute]
        public string DisplayName { get; set; }

        [XmlAttribute]
        public int VersionMajor { get; set; }

        [XmlAttribute]
        public int VersionMinor { get; set; }

        [XmlAttribute]
        public int VersionBuild { get; set; }

        /// <summary>Language the product was installed in.</summary>
        [XmlAttribute]
        public string Language { get; set; } = "en";

        [XmlElement("Parameter")]
        public Parameters Parameters { get; set; } = new Parameters();

        [XmlElement("Component")]
        public Components Components { get; set; } = new Components();

        [XmlIgnore]
        public Definition Definition => new Definition { Id = Id, VersionMajor = VersionMajor };

        /// <summary>Reads the description beside the calling assembly; null when it is missing or unreadable.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Package Load()
        {
            string folder = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
            return string.IsNullOrEmpty(folder) ? null : Load(Path.Combine(folder, FileName));
        }

        public static Package Load(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            try
            {
                using var stream = File.OpenRead(path);
                return (Package)new XmlSerializer(typeof(Package)).Deserialize(stream);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }
    }
}
