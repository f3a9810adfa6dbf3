// Stand-in for WPF's System.Windows.Freezable (see the project file).
// Freezing only marks the object: nothing here watches for changes.
namespace System.Windows
{
    public abstract class Freezable
    {
        public bool IsFrozen { get; private set; }

        public void Freeze()
        {
            IsFrozen = true;
        }
    }
}
