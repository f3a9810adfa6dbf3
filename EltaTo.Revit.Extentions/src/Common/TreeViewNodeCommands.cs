namespace EltaTo.Revit.Extentions.Common
{
    /// <summary>
    /// The commands a tree node carries in its tag, in the order they were added.
    /// </summary>
    public class TreeViewNodeCommands
    {
        private readonly List<TreeViewNodeCommand> _commands = new List<TreeViewNodeCommand>();

        public TreeViewNodeCommands(TreeViewNodeCommandType type, ref object value)
        {
            AddCommand(type, ref value);
        }

        public IEnumerable<TreeViewNodeCommand> Commands => _commands;

        public void AddCommand(TreeViewNodeCommandType type, ref object value)
        {
            _commands.Add(new TreeViewNodeCommand(type, value));
        }

        /// <summary>The first command of the type, or null when the node has none.</summary>
        public TreeViewNodeCommand GetCommand(TreeViewNodeCommandType type)
        {
            return _commands.FirstOrDefault(command => command.Type == type);
        }

        public void RemoveCommand(TreeViewNodeCommand command)
        {
            _commands.Remove(command);
        }
    }
}
