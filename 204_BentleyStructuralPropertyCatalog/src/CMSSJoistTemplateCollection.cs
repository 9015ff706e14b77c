using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
  [System.Runtime.Serialization.DataContractAttribute()]
 public class CMSSJoistTemplateCollection : ISCSTrackable
  {
      private bool _bModified;
      private bool _bLockEvent  = false;
      private OnModified OnModifiedDelegate;
      private OnBeforeRemove OnBeforeRemoveDelegate;
        /// <summary>
        /// The template directory is not a data member, so it is lost on serialization.
        /// </summary>
        private string _strTemplateDir;

      public delegate void OnModified(int iOperation,string sID);
      public delegate void OnBeforeRemove();
      [System.Runtime.Serialization.DataMemberAttribute()]
      internal Dictionary<string, CMSSJoistTemplate> InnerCollection = new Dictionary<string, CMSSJoistTemplate>();

      public CMSSJoistTemplateCollection()
      { 
          _strTemplateDir = "";
      }

      public CMSSJoistTemplateCollection(string strTemplateDir)
      {
          _strTemplateDir = strTemplateDir;
      }
      /// <summary>
      /// Return a collection of values
      /// </summary>
      public Dictionary<string,CMSSJoistTemplate>.ValueCollection Values
      {
          get { return InnerCollection.Values; }
      }
      
      /// <summary>
      /// Return a collection of keys
      /// </summary>
      public Dictionary<string,CMSSJoistTemplate>.KeyCollection Keys
      {
          get { return InnerCollection.Keys; }
      }
      #region Collection Interface Implmenetaion

      /// <summary>
      /// Add a new element given the pair of Key-Value
      /// </summary>
      /// <param name="strKey"></param>
      /// <param name="p"></param>
      public void Add(string strKey, CMSSJoistTemplate p)
      {
          // Dictionary.Add throws on a duplicate key.
          InnerCollection.Add(strKey, p);
      }
      /// <summary>
      /// Get the element given the key
      /// </summary>
      /// <param name="strKey"></param>
      /// <param name="template"></param>
      public bool TryGetValue(string strKey, out CMSSJoistTemplate template) 
      { 
          return InnerCollection.TryGetValue(strKey, out template);
      }
      /// <summary>
      /// Checks whether the collection has an Item with specified key
      /// </summary>
      /// <param name="strKey">They key to check</param>
      public bool ContainsKey(string strKey)
      {
          return InnerCollection.ContainsKey(strKey);
      }

      /// <summary>
      /// The indexing operator for ProfileCatalogEditor
      /// </summary>
      /// <param name="strKey">The key</param>
      /// <returns>CMSSJoistTemplate</returns>
      public CMSSJoistTemplate this[string strKey]
      {
          get
          {
              return InnerCollection[strKey];
          }
      }

      /// <summary>
      /// Count of the elements
      /// </summary>
      public int Count
      {
          get
          {
              return InnerCollection.Count;
          }
      }
      #endregion Collection Interface
      #region CMSSJoistTemplateCollection Construct

      /// <summary>
      /// CMSSJoistTemplateCollection Constructor with notification callbacks
      /// </summary>
      /// <param name="callback1">Called when the collection is modified</param>
      /// <param name="callback2">Called before an element is removed</param>

      public CMSSJoistTemplateCollection( OnModified callback1, OnBeforeRemove callback2)
      {
          OnModifiedDelegate = callback1; OnBeforeRemoveDelegate = callback2;
      }
      #endregion CMSSJoistTemplateCollection Construct

      /// <summary>
      /// property that contians the the Designation directory
      /// </summary>
      public string TemplateDir
      {
          get { return _strTemplateDir; }
          set { _strTemplateDir = value; }
      }

      #region Inteface Implementaion
      /// <summary>
      /// Indicate whether the object is modified or not
      /// </summary>
      /// <returns>True if the object is modified,otherwise false</returns>
      public bool IsModified()
      {
          return _bModified;
      }

      /// <summary>
      /// Set the modified flag and send a message to send the delegate the "Modified" message
      /// </summary>
      /// <param name="Modified">parameter of the SetModified function</param>
      public void SetModified(bool Modified) // with message sent to client 
      {
          // Notification fires only when a modified collection is marked clean while unlocked.
          if (!_bLockEvent && _bModified && Modified == false && OnModifiedDelegate != null)
          {
              OnModifiedDelegate(3, ""); // the entire object
          }
          _bModified = Modified;
      }

      public void LockAllNotification()
      {
          _bLockEvent = true;
      }
      public void UnLockAllNotification()
      {
          _bLockEvent = false;
      }
    #endregion Interface Implementation

      public void Clear()
      {
          InnerCollection.Clear();
      }
  }
}
