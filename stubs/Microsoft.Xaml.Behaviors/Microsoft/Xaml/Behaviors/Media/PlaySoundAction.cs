// Stand-in for the package Microsoft.Xaml.Behaviors.Wpf (not served here): the sound action, which
// the parts only create to load the assembly; no trigger of theirs runs it.
namespace Microsoft.Xaml.Behaviors.Media
{
    public class PlaySoundAction : TriggerAction
    {
        protected override void Invoke(object parameter)
        {
        }
    }
}
