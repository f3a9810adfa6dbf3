using System.Drawing;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.MenuBuilder
{
    /// <summary>
    /// A ribbon command: the name and caption of its button, the assembly and the full class name
    /// of the external command it runs, its image and tooltips, and the button made for it once
    /// the menu is built.
    /// </summary>
    public class Command
    {
        public Command(string name, string text, string assemblyPath, string className)
        {
            Name = name;
            Text = text;
            AssemblyPath = assemblyPath;
            ClassName = className;
        }

        public Command(string name, string text, string assemblyPath, string className, Bitmap largeImage)
            : this(name, text, assemblyPath, className)
        {
            LargeImage = largeImage;
        }

        public string Name { get; }

        public string Text { get; }

        public string AssemblyPath { get; }

        public string ClassName { get; }

        public Bitmap LargeImage { get; }

        public string ToolTip { get; set; }

        public string LongDescription { get; set; }

        /// <summary>
        /// The ribbon button the menu made for this command.
        /// </summary>
        public PushButton CreatedButton { get; set; }
    }
}
