using System;
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// What a registered client asked for: application, culture, unit system, engineering convention and the
    /// catalogue filter; after Connect it also holds the unit system read from the server and the client's
    /// error stack. In fixed unit mode every value is given in the five base units set here.
    /// </summary>
    public class SpcClientInfo
    {
        private string _strID;
        private string _appName;
        private string _culture;
        private string _unitSystemID;
        private string _engineeringConventionID;
        private SpcFilter _filter = new SpcFilter();
        private bool _bFixedUnitMode;
        private string _lengthUnit;
        private string _forceUnit;
        private string _timeUnit;
        private string _temperatureUnit;
        private string _angleUnit;

        public SpcClientInfo(string appName, string culture, string unitSystemID, string engineeringConventionID)
        {
            _strID = Guid.NewGuid().ToString();
            _appName = appName;
            _culture = culture;
            _unitSystemID = unitSystemID;
            _engineeringConventionID = engineeringConventionID;
        }

        public string ID { get { return _strID; } }
        public string AppName { get { return _appName; } }
        public string Culture { get { return _culture; } }
        public string UnitSystemID { get { return _unitSystemID; } }
        public string EngineeringConventionID { get { return _engineeringConventionID; } }
        public SpcFilter Filter { get { return _filter; } }

        public string LengthUnit { get { return _lengthUnit; } }
        public string ForceUnit { get { return _forceUnit; } }
        public string TimeUnit { get { return _timeUnit; } }
        public string TemperatureUnit { get { return _temperatureUnit; } }
        public string AngleUnit { get { return _angleUnit; } }

        /// <summary>
        /// The unit system of this client, set when the catalogue manager connects.
        /// </summary>
        public SpcUnitSystem UnitSystem { get; internal set; }

        internal SpcAliasManager AliasManager { get; } = new SpcAliasManager();

        internal SCErrorStack ErrorStack { get; } = new SCErrorStack();

        public void ActivateFixedUnitMode(string lengthUnit, string forceUnit, string timeUnit, string temperatureUnit, string angleUnit)
        {
            _lengthUnit = lengthUnit;
            _forceUnit = forceUnit;
            _timeUnit = timeUnit;
            _temperatureUnit = temperatureUnit;
            _angleUnit = angleUnit;
            _bFixedUnitMode = true;
        }

        public bool IsFixedUnitMode()
        {
            return _bFixedUnitMode;
        }
    }

    /// <summary>
    /// A client's catalogue filter: for a table property type (e.g. "Country") only the listed values are
    /// served; types that are not listed are not filtered.
    /// </summary>
    public class SpcFilter
    {
        private List<KeyValuePair<string, string>> _items = new List<KeyValuePair<string, string>>();

        public string Name { get; set; }

        public bool Exclusion { get; set; }

        public int Count { get { return _items.Count; } }

        public void AddItem(string strTablePropertyTypeID, string strValue)
        {
            _items.Add(new KeyValuePair<string, string>(strTablePropertyTypeID, strValue));
        }

        internal ServiceContract.SCSFilter ToServerFilter()
        {
            ServiceContract.SCSFilter f = new ServiceContract.SCSFilter();
            f.Name = Name ?? string.Empty;
            f.Exclution = Exclusion;
            f.FilterUnits = new ServiceContract.SCSFilterUnit[_items.Count];
            for (int i = 0; i < _items.Count; i++)
            {
                f.FilterUnits[i] = new ServiceContract.SCSFilterUnit();
                f.FilterUnits[i].ID = i.ToString();
                f.FilterUnits[i].Name = _items[i].Key;
                f.FilterUnits[i].Value = _items[i].Value;
            }
            return f;
        }
    }

    // Operation codes handed to the collections' OnModified callbacks.
    internal enum SCModifyOperation
    {
        CheckIn = 0,
        CheckOut = 1
    }

    internal enum SCTrackableOperation
    {
        ObjectChanged = 0,
        CommitData = 1
    }

    internal enum SpcNotifyCode
    {
        NotifyClass = 0,
        NotifyObject = 1
    }
}
