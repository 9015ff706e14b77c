using System;
using System.Collections.Generic;
using Bentley.DesignSync.Interfaces;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.DesignSync.Controls
    {
    /// <summary>Tells the host that an object's accepted state changed.</summary>
    public class ObjectAcceptedStateChangedEventArgs : EventArgs
        {
        public ObjectAcceptedStateChangedEventArgs(IECKey ecKey, AcceptState newAcceptState)
            {
            ECKey = ecKey;
            NewAcceptState = newAcceptState;
            }

        public IECKey ECKey { get; private set; }
        public AcceptState NewAcceptState { get; private set; }
        }

    /// <summary>Asks the host for user rows of the properties grid; the host answers with their XML.</summary>
    public class UserRowAddingEventArgs : EventArgs
        {
        public UserRowAddingEventArgs(string innerXml)
            {
            InnerXml = innerXml;
            }

        public string InnerXml { get; set; }
        }

    /// <summary>Asks the host for the user properties (name to value) held in a property's value.</summary>
    public class PopulateUserPropertiesFromPropertyValueEventArgs : EventArgs
        {
        public PopulateUserPropertiesFromPropertyValueEventArgs(string propertyValue, IECProperty ecProperty)
            {
            PropertyValue = propertyValue;
            ECProperty = ecProperty;
            UserProperties = new Dictionary<string, string>();
            }

        public string PropertyValue { get; private set; }
        public IECProperty ECProperty { get; private set; }
        public Dictionary<string, string> UserProperties { get; set; }
        }

    /// <summary>Tells the host that a tool strip button was clicked, with its checked state; the host may cancel the click.</summary>
    public class ToolStripButtonClickedEventArgs : EventArgs
        {
        public ToolStripButtonClickedEventArgs(bool isChecked)
            {
            Checked = isChecked;
            }

        public bool Checked { get; private set; }
        public bool Cancel { get; set; }
        }
    }
