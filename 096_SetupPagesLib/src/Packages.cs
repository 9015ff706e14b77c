using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SetupPagesLib
{
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class Packages
    {
        private List<PackagesDetails> _packageField;

        [XmlElement("MsiPackage")]
        public List<PackagesDetails> MsiPackage
        {
            get
            {
                return _packageField;
            }
            set
            {
                _packageField = value;
            }
        }
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class PackagesDetails
    {
        private string _name;
        private string _sourceField;
        private string _installUiOptionsField;
        private string _param;

        [XmlAttribute("Id")]
        public string Id
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        [XmlAttribute("SourcePath")]
        public string SourcePath
        {
            get
            {
                return _sourceField;
            }
            set
            {
                _sourceField = value;
            }
        }

        [XmlAttribute("InstallUIOptions")]
        public string InstallUIOptions
        {
            get
            {
                return _installUiOptionsField;
            }
            set
            {
                _installUiOptionsField = value;
            }
        }

        [XmlAttribute("Parameters")]
        public string Parameters
        {
            get
            {
                return _param;
            }
            set
            {
                _param = value;
            }
        }
    }
}
