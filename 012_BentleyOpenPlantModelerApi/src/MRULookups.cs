/*
 * Remembers, per class name, the last value given to each primitive property of watched instances,
 * and copies those values onto other instances of the same class. The set can be saved to and
 * loaded from an XML file. Watch subscribes OnECPropertyValueChanged to an instance's change
 * event, and that handler records each eligible edit into an MRULookup in _lookups unless the
 * class and property are excluded. HasValues and LookupValues read the map back, Commit saves it
 * through WriteFile, and ReadFile loads it. HasValues, LookupValues and Watch call Init first
 * while _initialized is false, and the Disabled property moves instances between the enabled and
 * disabled lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Collections;
using System.Reflection;
using System.IO;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.OpenPlant.Modeler.Api
    {
    public partial class MRULookups
        {
        /// <summary>
        /// Unit names taken from and written to the master and sub attributes of the Units element.
        /// </summary>
        string            _masterUnits;
        string            _subUnits;
        string            _mruLookupFile;
        /// <summary>
        /// Maps class name to MRULookup. Being a Hashtable, its order when written is not defined,
        /// and Add throws on a repeated class name.
        /// </summary>
        Hashtable         _lookups;
        /// <summary>
        /// Maps a class name to the property names whose edits are not recorded. It applies to
        /// every instance of that class, and Clear empties it.
        /// </summary>
        Dictionary<string, List<string>> _exclusions;
        bool              _initialized;
        bool              _disabled;
        /// <summary>
        /// Instances whose change event is subscribed. Instances watched while disabled go to
        /// _disabledInstances instead, so that turning Disabled off can subscribe them.
        /// </summary>
        List<IECInstance> _enabledInstances;
        List<IECInstance> _disabledInstances;

        #region INTERNAL PRIVATE METHODS

        /// <summary>
        /// Returns a nonzero status without loading anything when the path is empty, null or names
        /// no existing file, and returns 0 otherwise.
        /// </summary>
        private int         ReadFile
            (
            )
            {
            if ("" == _mruLookupFile || !File.Exists(_mruLookupFile))
                {
                return 32768; 
                }

            XmlTextReader xmlReader = new XmlTextReader(_mruLookupFile);
            // With no resolver, external resources referenced by the file are not fetched.
            xmlReader.XmlResolver = null;
            xmlReader.WhitespaceHandling = WhitespaceHandling.None;

            if (xmlReader.Read())
                {
                do
                    {
                    switch (xmlReader.NodeType)
                        {
                        case XmlNodeType.EndElement:
                            if ("MRULookups" == xmlReader.Name)
                                {
                                // Closing on the root end tag makes the next Read return false,
                                // which ends the loop.
                                xmlReader.Close();
                                }
                            break;
                        case XmlNodeType.Element:
                            if ("Units" == xmlReader.Name)
                                {
                                ReadUnits(xmlReader);
                                }
                            else if ("MRULookup" == xmlReader.Name)
                                {
                                MRULookup mruValues = new MRULookup();
                                string className = xmlReader.GetAttribute("ClassName");
                                // ClassName must be read before this call, because MRULookup.Read
                                // moves the reader through the element's end tag. The loop then
                                // resumes at the next sibling.
                                mruValues.Read(xmlReader);
                                // Throws if the file repeats a ClassName or an MRULookup lacks
                                // one.
                                _lookups.Add(className, mruValues);
                                }
                            break;
                        }
                    }
                while (xmlReader.Read());
                }

            //CLEANUP RESOURCES.
            if (null != xmlReader)
                {
                xmlReader.Close();
                }

            return 0;
            }

        /// <summary>
        /// Saves the whole map, replacing any existing file. Returns nonzero if the path is empty
        /// or a missing parent directory cannot be created, and 0 otherwise.
        /// </summary>
        private int         WriteFile
            (
            )
            {
            if ("" == _mruLookupFile)
                {
                    return 32768;
                }

            FileInfo fi = new FileInfo(_mruLookupFile);
            if (!fi.Exists)
                {
                DirectoryInfo dirInfo = fi.Directory;
                if (!dirInfo.Exists)
                    {
                    int dirStatus = 32768;
                    try
                        {
                        dirInfo.Create();
                        dirStatus = 0;
                        }
                    catch(IOException )
                        {
                        dirStatus = 32768;
                        }
                    if (0 != dirStatus)
                        {
                        return 32768;
                        }
                    }
                }

            // FileMode.Create truncates an existing file, so the output holds only the current
            // _lookups.
            FileStream fileStream = new FileStream(_mruLookupFile, FileMode.Create);
            XmlTextWriter xmlWriter = new XmlTextWriter(fileStream, System.Text.Encoding.Unicode);
            xmlWriter.Indentation = 4;
            xmlWriter.IndentChar = ' ';
            xmlWriter.Formatting = System.Xml.Formatting.Indented;
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("MRULookups");

            // first write out the unit types.
            xmlWriter.WriteStartElement("Units");
            xmlWriter.WriteAttributeString("master", _masterUnits);
            xmlWriter.WriteAttributeString("sub", _subUnits);
            xmlWriter.WriteEndElement();

            IDictionaryEnumerator ie = _lookups.GetEnumerator();
            while(ie.MoveNext())
                {
                string className = ie.Key as string;
                MRULookup mruLookup = ie.Value as MRULookup;

                xmlWriter.WriteStartElement("MRULookup");
                xmlWriter.WriteAttributeString("ClassName", className);
                // Only the LookupItem children come from MRULookup.Write; the element and its
                // ClassName are written here, which is the layout ReadFile expects.
                mruLookup.Write(xmlWriter);
                xmlWriter.WriteEndElement();
                }

            // finish up and cleanup.
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            xmlWriter.Flush();
            xmlWriter.Close();
            if (null != xmlWriter)
                {
                xmlWriter.Close();
                }
            fileStream.Close();
            if (null != fileStream)
                {
                fileStream.Close();
                }

            return 0;
            }

        private void        ReadUnits
            (
            XmlTextReader xmlReader
            )
            {
            _masterUnits = xmlReader.GetAttribute("master");
            _subUnits    = xmlReader.GetAttribute("sub");
            }

        /// <summary>
        /// Records an edit only when the value is primitive, writable, not null and held directly
        /// by an IECInstance.
        /// </summary>
        private void OnECPropertyValueChanged
            (
            object sender,
            ECPropertyValueChangedEventArgs args
            )
            {
            IECPropertyValue propertyValue = args.PropertyValue;
            if (  propertyValue.IsPrimitive == false
                || propertyValue.IsReadOnly == true
                || propertyValue.IsNull == true
                || null == (propertyValue.Container as IECInstance) 
                )
                {
                return;
                }

            IECInstance instance = propertyValue.Container as IECInstance;
            IECProperty property = propertyValue.Property;
            string className = instance.ClassDefinition.Name;
            string propertyName = property.Name;
            if (_exclusions.ContainsKey(className) && _exclusions[className].Contains(propertyName))
                {
                return;
                }

            String newValue = propertyValue.StringValue;

            // Values are keyed by class name, not by instance, so the last edit wins. For example,
            // setting P to "10" on one instance of class A and then "12" on another leaves A/P as
            // "12".
            if (!_lookups.ContainsKey(className))
                {
                MRULookup mruValues = new MRULookup();
                mruValues.AddProperty(propertyName, newValue);
                _lookups.Add(className, mruValues);
                }
            else
                {
                // If the stored entry is not an MRULookup, the as cast yields null and the edit is
                // dropped.
                MRULookup mruValues = _lookups[className] as MRULookup;
                if (null != mruValues)
                    {
                    mruValues.AddProperty(propertyName, newValue);
                    }
                }
            }


        #endregion
        #region PUBLIC METHODS FOR MRULookups

        /// <summary>
        /// Starts empty and enabled, with nothing loaded. The first HasValues, LookupValues or
        /// Watch call runs Init.
        /// </summary>
        public                  MRULookups
            (
            )
            {
            _lookups          = new Hashtable();
            _exclusions       = new Dictionary<string, List<string>>();
            _initialized      = false;
            _disabled         = false;
            _enabledInstances = new List<IECInstance>();
            _disabledInstances= new List<IECInstance>();
            }

        /// <summary>
        /// Returns false for a null instance or while disabled, even when values are stored for the
        /// class.
        /// </summary>
        public bool         HasValues
            (
            IECInstance instance
            )
            {
            if (!_initialized)
                {
                Init();
                }

            // can't use MRU settings if we don't know what it is.
            if(  null == instance 
              || true == _disabled
              )
                {
                return false;
                }

            string className = instance.ClassDefinition.Name;
            return _lookups.ContainsKey(className);
            }

        /// <summary>
        /// Copies each stored value onto the matching property through StringValue. Properties the
        /// instance lacks and calculated properties are skipped, and other properties keep their
        /// values.
        /// </summary>
        public void LookupValues
            (
            IECInstance instance
            )
            {
            if (!_initialized)
                {
                Init();
                }

            // can't use MRU settings if we don't know what it is.
            if (  null == instance 
               || true == _disabled 
               )
                {
                return;
                }

            String className = instance.ClassDefinition.Name;

            if (_lookups.ContainsKey(className))
                {
                MRULookup mruValues = _lookups[className] as MRULookup;
                if (null != mruValues)
                    {
                    foreach (String propertyName in mruValues.GetProperties())
                        {
                        String mruValue;
                        IECPropertyValue propValue;
                        mruValue = mruValues.GetPropertyValue(propertyName);
                        if (null != mruValue)
                            {
                            propValue = instance.GetPropertyValue(propertyName);
                            if (null != propValue && null == (propValue as IECCalculatedPropertyValue))
                                {
                                propValue.StringValue = mruValue;
                                }
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// A null instance changes nothing. Any non-null instance, even one not tracked, also
        /// empties the exclusions of every class.
        /// </summary>
        public void Clear (IECInstance instance)
            {
            if (null != instance)
                {
                    //remove the event handler and stop tracking the instance
                if (_enabledInstances.Contains(instance))
                    {
                    _enabledInstances.Remove(instance);
                    // Removing with a new delegate works because delegates compare equal when they
                    // have the same target and method.
                    instance.ECPropertyValueChanged -= new ECPropertyValueChangedHandler(OnECPropertyValueChanged);
                    }
                if (_disabledInstances.Contains(instance))
                    {
                    _disabledInstances.Remove(instance);
                    }
                //Clear out the exclusion list for property names as we could have a new instance the next time
                _exclusions.Clear();
                }
            }

        /// <summary>
        /// While disabled, the instance is only remembered for later subscription; while enabled,
        /// it is subscribed now. Either way it ends up in one list and is taken out of the other.
        /// </summary>
        public void Watch(IECInstance instance)
            {
            if (!_initialized)
                {
                Init();
                }

            // can't use MRU settings if we don't know what it is.
            if (null != instance)
                {
                if (_disabled)
                    {
                    if (!_disabledInstances.Contains(instance))
                        {
                        _disabledInstances.Add(instance);
                        }
                    if (_enabledInstances.Contains(instance))
                        {
                        _enabledInstances.Remove(instance);
                        }
                    }
                else
                    {
                    instance.ECPropertyValueChanged += new ECPropertyValueChangedHandler(OnECPropertyValueChanged);
                    if (!_enabledInstances.Contains(instance))
                        {
                        _enabledInstances.Add(instance);
                        }
                    if (_disabledInstances.Contains(instance))
                        {
                        _disabledInstances.Remove(instance);
                        }
                    }
                }
            }

        /// <summary>
        /// Saves only when at least one class has values, so an empty map leaves the file
        /// untouched. WriteFile's status is discarded.
        /// </summary>
        public void Commit()
            {
            if (0 != _lookups.Count)
                {
                WriteFile();
                }
            }

        /// <summary>
        /// Creates the class's list on first use, and a repeated pair is kept only once.
        /// </summary>
        public void AddExclusion(string className, string propertyName)
            {
            if (_exclusions.ContainsKey(className))
                {
                List<string> exclusionNames = _exclusions[className];
                if (!exclusionNames.Contains(propertyName))
                    {
                    exclusionNames.Add(propertyName);
                    }
                }
            else
                {
                List<string> exclusionNames = new List<string>();
                exclusionNames.Add(propertyName);
                _exclusions.Add(className, exclusionNames);
                }
            }

        /// <summary>
        /// Unknown classes or names are ignored, and the class's list stays in place even when it
        /// becomes empty.
        /// </summary>
        public void DeleteExclusion(string className, string propertyName)
            {
            if (_exclusions.ContainsKey(className))
                {
                List<string> exclusionNames = _exclusions[className];
                if (exclusionNames.Contains(propertyName))
                    {
                    exclusionNames.Remove(propertyName);
                    }
                }
            }

        #endregion

        #region PROPERTIES FOR MRULookup
        //read-only property accessors
        public string       FileName
            {
            get { return _mruLookupFile; }
            }

        // read-write property accessors
        public bool         Disabled
            {
            get { return _disabled; }
            set {
                // Acting only on a real change keeps the handler from being attached or detached
                // twice for the same instance.
                if (_disabled != value)
                    {
                    _disabled = value;
                    // Turning Disabled on detaches every enabled instance and moves it to
                    // _disabledInstances. Turning it off reattaches each one and moves it back.
                    if (true == value)
                        {
                        foreach (IECInstance instance in _enabledInstances)
                            {
                            instance.ECPropertyValueChanged -= new ECPropertyValueChangedHandler(OnECPropertyValueChanged);
                            _disabledInstances.Add(instance);
                            }
                        _enabledInstances.Clear();
                        }
                    else
                        {
                        foreach (IECInstance instance in _disabledInstances)
                            {
                            instance.ECPropertyValueChanged += new ECPropertyValueChangedHandler(OnECPropertyValueChanged);
                            _enabledInstances.Add(instance);
                            }
                        _disabledInstances.Clear();
                        }
                    }
                }
            }
        #endregion
        }
    }
