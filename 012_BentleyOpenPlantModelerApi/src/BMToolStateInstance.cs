/*
 * Holds an identifier, display string and value for a tool state and notifies subscribers when the
 * value changes. The Value setter compares with the current string and, only on a difference,
 * stores it and calls raise_ToolStateInstanceValueChanged with this instance as sender; changing
 * Identifier or DisplayString raises nothing.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using Bentley.ApplicationFramework.Interfaces;
using Bentley.ApplicationFramework.Events;

namespace Bentley.OpenPlant.Modeler.Api
{
    public class BMToolStateInstance : IToolStateInstance
    {
        #region Fields

        private string _identifier;
        private string _displayString;
        private string _value;
        
        private EventHandler<ToolStateInstanceValueChangedEventArgs> _toolStateInstanceValueChangedEvent;

        #endregion

        #region Constructors

        public BMToolStateInstance(string identifier, string displayString, string value)
        {
            _identifier = identifier;
            _displayString = displayString;
            _value = value;
        }

        public BMToolStateInstance()
        {
            // All three strings start empty rather than null.
            _identifier = _displayString = _value = "";
        }

        #endregion

        #region IToolStateInstance Methods

        public virtual string Identifier
        {           
            get { return _identifier; }
            [PermissionSetAttribute(SecurityAction.LinkDemand)]
            set { _identifier = value; }
        }

        public virtual string DisplayString
        {
            [PermissionSetAttribute(SecurityAction.LinkDemand)]
            get { return _displayString;}
            [PermissionSetAttribute(SecurityAction.LinkDemand)]
            set { _displayString = value; }
        }

        public virtual string Value
        {
            [PermissionSetAttribute(SecurityAction.LinkDemand)]
            get { return _value; }
            [PermissionSetAttribute(SecurityAction.LinkDemand)]
            set
            {
                // Strings compare by value: assigning "A" when the value is already "A" raises
                // nothing, while moving from "A" to "B" raises once with the current identifier
                // and "B"; null and the empty string count as different.
                if (_value != value)
                {
                    _value = value;
                    raise_ToolStateInstanceValueChanged(this, new ToolStateInstanceValueChangedEventArgs(_identifier, value));
                }
            }
        }

        public virtual event EventHandler<ToolStateInstanceValueChangedEventArgs> ToolStateInstanceValueChanged
        {
            add
            {
                // Handlers live in one combined delegate field; Delegate.Remove drops the last
                // matching registration, and removing every handler leaves the field null.
                _toolStateInstanceValueChangedEvent = (EventHandler<ToolStateInstanceValueChangedEventArgs>)System.Delegate.Combine(_toolStateInstanceValueChangedEvent, value);

            }
            remove
            {
                _toolStateInstanceValueChangedEvent = (EventHandler<ToolStateInstanceValueChangedEventArgs>)System.Delegate.Remove(_toolStateInstanceValueChangedEvent, value);

            }
        }

        #endregion

        #region Event Definitions
        public virtual void raise_ToolStateInstanceValueChanged(object sender, ToolStateInstanceValueChangedEventArgs args)
        {
            // The null check covers the case with no subscribers; handlers run synchronously in
            // registration order on the caller's thread.
            if (null != _toolStateInstanceValueChangedEvent)
            {
                _toolStateInstanceValueChangedEvent(sender, args);

            }
        }
        #endregion
    }
}
