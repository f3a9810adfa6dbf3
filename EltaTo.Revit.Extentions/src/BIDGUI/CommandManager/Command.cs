/*
 * Binds named commands to Windows Forms buttons and menu items. A Command carries a tag and its
 * execute and update handlers. Its Enabled and Visible setters push the new state to every control
 * in its UI instances, through the executor its manager returns for that control. Each executor
 * keeps a table from control to command: it subscribes to the control's Click when the control is
 * added, and on a click it looks the command up and runs it. CommandList keys commands by tag and
 * gives each one the list's manager.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using System.Collections.Generic;
using System.Resources;
using System.ComponentModel.Design;

namespace EltaTo.Revit.Extentions.BIDGUI.CommandManager
{
	public class Command
	{
		//***************************************
		// Event: Delegates
		//***************************************
		public delegate void ExecuteHandler( object sender, EventArgs e );
		/// <summary>
		/// The handler receives the command itself, so one handler can serve several commands and
		/// set Enabled or Visible on the one passed in.
		/// </summary>
		public delegate void UpdateHandler( Command cmd );


		//***************************************
		// Event: Events
		//***************************************
		public event UpdateHandler OnUpdate;
		public event ExecuteHandler OnExecute;




		//***************************************
		// Fields: Class
		//***************************************
		private CommandManager			_commandManager;
		/// <summary>
		/// Created in the constructor with this command as its owner; the Enabled and Visible
		/// setters walk it.
		/// </summary>
		private CommandUIInstances		_commandUIInstances;



		private string	_tag;			//unique tag
		/// <summary>
		/// Writing this field or visible directly changes only the stored value; only the Enabled
		/// and Visible properties pass the change on to the controls. It starts false, so a new
		/// command reads as disabled until Enabled is set.
		/// </summary>
		public bool		enabled;        //whether this command is enabled
		public  bool visible = true;


		//***************************************
		// Properties: Class
		//***************************************
		public string Tag {get { return _tag; } }
		/// <summary>
		/// Set by CommandList.Add to the list's manager. It must be non-null before Enabled or
		/// Visible is set while UI instances exist, since both setters call GetExecutor on it.
		/// </summary>
		public CommandManager Manager
		{
			get {return _commandManager;}		
			set {_commandManager = value;}
		}
		public CommandUIInstances UIInstances {get { return _commandUIInstances; }}

		//***************************************
		// Constructors: Class
		//***************************************
		public Command(
			string tag,
			ExecuteHandler handlerExecute
			, UpdateHandler handlerUpdate = null
			)
		{
			_commandUIInstances = new CommandUIInstances(this);			
			_tag = tag;
			// Adding a null handler leaves the event unchanged, so leaving out handlerUpdate makes
			// ProcessUpdates do nothing.
			OnUpdate += handlerUpdate;
			OnExecute += handlerExecute;
		}

		//***************************************
		// Methods: Class
		//***************************************
		public void Execute(object sender, EventArgs e)
		{
			if ( OnExecute != null)
				OnExecute(sender, e);
		}

		internal void ProcessUpdates()
		{
			if(OnUpdate != null)
				OnUpdate(this);
		}


		//***************************************
		// Properties: Public
		//***************************************
		public bool Enabled
		{
			get {return enabled;}
			set
			{
				enabled = value;
				// Each control gets the executor the manager picks for it and is switched to the
				// new value; with no instances only the field changes.
				foreach(object item in _commandUIInstances)
				{
					Manager.GetExecutor(item).Enable(item, enabled);
				}
			}
		}



		public bool Visible
		{
			get { return visible; }
			set
			{
				visible = value;
				foreach ( object item in _commandUIInstances )
				{
					Manager.GetExecutor( item ).SetVisible( item, visible );
				}
			}
		}
		/// <summary>
		/// Returns the tag, so a command shows as its tag wherever it is turned into text.
		/// </summary>
		public override string ToString()
		{
			return Tag;
		}

	}
}

namespace EltaTo.Revit.Extentions.BIDGUI.CommandManager
{
	public class ButtonCommandExecutor : CommandExecutor
	{
		/// <summary>
		/// This field hides the base class's executorName, and the constructor copies it into the
		/// base field so code holding a CommandExecutor reference also reads the button type name.
		/// </summary>
		public string executorName = "System.Windows.Forms.Button";

		public ButtonCommandExecutor() : base()
		{
			base.executorName = this.executorName;
		}

		/// <summary>
		/// A control that is not a button is neither subscribed nor recorded, so later clicks and
		/// removal do nothing for it.
		/// </summary>
		public override void InstanceAdded(object item, Command cmd)
		{
			Button button = item as Button;
			if( button != null)
			{
				button.Click += new EventHandler(button_Click);
				base.InstanceAdded(item, cmd);
			}
			
		}

		public override void InstanceRemoved(object item)
		{
			Button button = item as Button;
			if( button != null)
			{
				// A new delegate for the same method on the same executor compares equal to the
				// one added, so this does unsubscribe it.
				button.Click -= new EventHandler(button_Click);
				base.InstanceRemoved(item);
			}
		}

		public override void Enable(object item, bool bEnable)
		{
			Button button = item as Button;
			if( button != null)
			{
				button.Enabled = bEnable;
			}
		}

		public override void SetVisible(object item, bool visible)
		{
			Button button = item as Button;
			if( button != null)
			{
				button.Visible = visible;
			}
		}
		private void button_Click(object sender, EventArgs e)
		{
			//Get command using hastable and execute
			Command cmd = GetCommandForInstance(sender );
			cmd.Execute(sender, e);
		}
	}//~ButtonCommandExecutor
abstract public class CommandExecutor
	{
		public string executorName = String.Empty;
		/// <summary>
		/// Maps each registered control to its command. Hashtable.Add throws ArgumentException when
		/// the same control is added twice, so a control maps to one command per executor.
		/// </summary>
		protected Hashtable hashInstances = new Hashtable();
		public abstract void Enable(object item, bool bEnable);
		public abstract void SetVisible( object item, bool visible );
		public virtual void InstanceAdded(object item, Command cmd)
		{
			hashInstances.Add(item, cmd);
		}
		public virtual void InstanceRemoved(object item)
		{
			hashInstances.Remove(item);
		}
		/// <summary>
		/// Returns null for a control that was never added or has already been removed.
		/// </summary>
		protected Command GetCommandForInstance(object item)
		{
			return hashInstances[item] as Command;
		}
	}
}

namespace EltaTo.Revit.Extentions.BIDGUI.CommandManager
{
	public class ToolStripMenuItemCommandExecutor : CommandExecutor
	{
		public string executorName = "System.Windows.Forms.ToolStripMenuItem";
		public ToolStripMenuItemCommandExecutor() : base()
		{
			base.executorName = executorName;
		}

		public override void InstanceAdded(object item, Command cmd)
		{
			ToolStripMenuItem menuItem = item as ToolStripMenuItem;
			if( menuItem != null)
			{
				menuItem.Click += new EventHandler(menuItem_Click);
				base.InstanceAdded(item, cmd);
			}
			
		}

		public override void InstanceRemoved(object item)
		{
			ToolStripMenuItem menuItem = item as ToolStripMenuItem;
			if( menuItem != null)
			{
				menuItem.Click -= new EventHandler(menuItem_Click);
				base.InstanceRemoved(item);
			}
		}

		public override void Enable(object item, bool bEnable)
		{
			ToolStripMenuItem menuItem = item as ToolStripMenuItem;
			if( menuItem != null)
			{
				 menuItem.Enabled = bEnable;
				// The recursion reaches nested drop-downs at any depth, so disabling a top item
				// also disables every menu item below it.
				if ( menuItem.DropDownItems != null && menuItem.DropDownItems.Count > 0 )
				{
					// Separators and other non-menu items in a dropdown are ignored.
					foreach ( ToolStripItem subMenuItem in menuItem.DropDownItems )
					{
						Enable( subMenuItem, bEnable );
					}
				}
			}
		}

		public override void SetVisible(object item, bool visible)
		{
			ToolStripMenuItem menuItem = item as ToolStripMenuItem;
			if( menuItem != null)
			{
				menuItem.Visible = visible;
				// Same recursion as Enable, so hiding a top item hides its whole submenu tree.
				if ( menuItem.DropDownItems != null && menuItem.DropDownItems.Count > 0 )
				{
					foreach ( ToolStripItem subMenuItem in menuItem.DropDownItems )
					{
						SetVisible( subMenuItem, visible );
					}
				}
			}
			
		}

		private void menuItem_Click(object sender, EventArgs e)
		{
			//Get command using hastable and execute
			Command cmd = GetCommandForInstance( sender );
			cmd.Execute( sender,e );
		}
	}//~ToolStripMenuItemCommandExecutor
}

namespace EltaTo.Revit.Extentions.BIDGUI.CommandManager
{
	public class CommandList
	{
		private CommandManager _commandManager;

		/// <summary>
		/// Keyed by tag, so tags must be unique within one list.
		/// </summary>
		private Dictionary<string, Command> _commands = new Dictionary<string,Command>();

		//***************************************
		// Properties: Public
		//***************************************
		public Dictionary<string, Command>  Commands
		{
			get {return _commands;}		
			// Replacing the dictionary does not set Manager on the commands in it; only Add does
			// that.
			set {_commands = value;}
		}

		public CommandManager Manager
		{
			get {return _commandManager;}		
			set {_commandManager = value;}
		}

		//***************************************
		// Constructors: Public
		//***************************************
		public CommandList(CommandManager commandManager)
		{
			Manager = commandManager;
		}

		//***************************************
		// Methods: Public
		//***************************************
		public void Add(Command command)
		{
			// Manager is assigned before the insert. A command with a duplicate tag therefore
			// still ends up pointing at this list's manager, even though Dictionary.Add then
			// throws ArgumentException.
			command.Manager = Manager;
			_commands.Add(command.Tag, command);
		}
		
		//***************************************
		// Indexers: Public
		//***************************************
		public Command this[string commandName]
		{
			// Throws KeyNotFoundException for an unknown name; call ContainsKey first when the
			// name may be absent.
			get	{	return  _commands[commandName] ;	}		
		}

		public bool ContainsKey(string commandName)
		{
			return  _commands.ContainsKey(commandName);
		}

	}
}
