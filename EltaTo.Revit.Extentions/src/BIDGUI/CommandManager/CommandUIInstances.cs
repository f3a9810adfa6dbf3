using System.Collections;


namespace EltaTo.Revit.Extentions.BIDGUI.CommandManager
{
    /// <summary>
    /// A collection of all user interface controls 
    /// associated with a command.
    /// </summary>
    public class CommandUIInstances: CollectionBase
    {

        private         Command     _command;

        /// <summary>
        /// The owning command supplies the manager that finds executors for added controls.
        /// </summary>
        internal        CommandUIInstances( Command     command)
        {
            this._command = command;
        }

        public      void   Add( object  instance    )
        {
            this.List.Add(  instance);
        }

        public      void            Add(    object[]    items)
        {
            foreach (var item in items)
            {
                this.Add( item);
            }
        }

        public      void            Remove( object  instance    )
        {
            this.List.Remove(  instance);
        }

        public      object          this[   int     index   ]
        {
            get{ return this.List[index];}
        }

        /// <summary>
        /// Runs after each add, so an executor must be registered for the control's type first;
        /// otherwise GetExecutor returns null and this call throws.
        /// </summary>
        protected   override    void        OnInsertComplete(   int     index,  object  value   )
        {
            this._command.Manager.GetExecutor( value).InstanceAdded(   value,  this._command);
        }

        /// <summary>
        /// Runs after each remove, so the control's executor lets go of it and its click no
        /// longer runs the command.
        /// </summary>
        protected   override    void        OnRemoveComplete(   int     index,  object  value   )
        {
            this._command.Manager.GetExecutor( value).InstanceRemoved(   value);
        }
    }
}
