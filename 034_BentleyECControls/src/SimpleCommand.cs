using System;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Basic command that implements CommandBase. Invokes a specified delegate when necessary
    /// </summary>
    public class SimpleCommand : CommandBase
    {
        /// <summary>
        /// Holds one of three delegate types. Each Execute overload casts it to its own type, so
        /// calling an overload that does not match the constructor used throws
        /// InvalidCastException. A null delegate throws NullReferenceException when executed.
        /// </summary>
        private Delegate m_delegate;

        /// <summary>
        /// SimpleCommand Constructor
        /// </summary>
        /// <param name="acommanddelegate">Delegate to invoke for this command</param>
        public SimpleCommand( CommandDelegate acommanddelegate )
        {
            // Pairs with Execute().
            m_delegate = acommanddelegate;
        }

        /// <summary>
        /// SimpleCommand Constructor
        /// </summary>
        /// <param name="aobjectcommandelegate">Delegate to invoke for this command</param>
        public SimpleCommand( ObjectCommandDelegate aobjectcommandelegate )
        {
            // Pairs with Execute(object).
            m_delegate = aobjectcommandelegate;
        }

        /// <summary>
        /// SimpleCommand Constructor
        /// </summary>
        /// <param name="arowcommanddelegate">Delegate to invoke for this command</param>
        public SimpleCommand(RowCommandDelegate arowcommanddelegate)
        {
            // Pairs with Execute(int).
            m_delegate = arowcommanddelegate;
        }

        /// <summary>
        /// Overriden to execute a simple command delegate
        /// </summary>
        public override void Execute()
        {
            ( (CommandDelegate)m_delegate )();
        }

        /// <summary>
        /// Executes a row command delegate
        /// </summary>
        /// <param name="aintRow">Row to execute command on</param>
        public void Execute( int aintRow )
        {
            ( (RowCommandDelegate)m_delegate )( aintRow );
        }

        /// <summary>
        /// Overriden to execute an object command delegate
        /// </summary>
        /// <param name="aobject">Parameter to pass into delegate</param>
        public override void Execute( object aobject )
        {
            ( (ObjectCommandDelegate)m_delegate )( aobject );
        }
    }
}
