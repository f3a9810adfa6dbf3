using System.Drawing;
using Autodesk.Revit.UI;

namespace Tallenex.Revit.Menu
{
    /// <summary>
    /// A ribbon button for an external command: its name, caption, the assembly and class that run
    /// it, its tooltip and images. <see cref="CreatedButton"/> is the host's button once one was
    /// made for it.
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

        public Command(string name, string text, string assemblyPath, string className, Bitmap image)
            : this(name, text, assemblyPath, className)
        {
            LargeImage = image;
        }

        public string Name { get; }

        public string Text { get; }

        public string AssemblyPath { get; }

        public string ClassName { get; }

        public string ToolTip { get; set; }

        public string LongDescription { get; set; }

        public Bitmap LargeImage { get; set; }

        public Bitmap ToolTipImage { get; set; }

        public PushButton CreatedButton { get; set; }
    }
}
