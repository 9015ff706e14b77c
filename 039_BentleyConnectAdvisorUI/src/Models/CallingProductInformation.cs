/*
 * Holds a product's details as bindable properties. Every setter stores the new value in its
 * backing field and then calls RaisePropertyChanged from ViewModelBase with that property's name,
 * so a notification fires on each assignment.
 */
using Bentley.Connect.Advisor.UI.Common;
using System;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity;


namespace Bentley.Connect.Advisor.UI.Models
{
    public class CallingProductInformation: ViewModelBase
    {
        private int _index;
        public int Index
        {
            get 
            { 
                return _index;
            }
            set 
            { 
                // The field is written before the notification is raised, so a listener that reads
                // Index sees the new value. There is no equality check, so assigning the same
                // value still notifies.
                _index = value;
                RaisePropertyChanged("Index");
            }
        }
        private string _displayname;
        public string DisplayName
        {
            get
            {
                return _displayname;
            }

            set
            {
                _displayname = value;
                // The name passed to RaisePropertyChanged is a literal string, so renaming a
                // property means changing this string to match the name that bindings use.
                RaisePropertyChanged("DisplayName");
            }
        }
        private int _productId;

        public int ProductId
        {
            get
            {
                return _productId;
            }

            set
            {
                _productId = value;
                RaisePropertyChanged("ProductId");
            }
        }
        private string _generation;
        public string Generation
        {
            get
            {
                return _generation;
            }

            set
            {
                _generation = value;
                RaisePropertyChanged("Generation");
            }
        }
        private string _releaseLabel;
        public string ReleaseLabel
        {
            get
            {
                return _releaseLabel;
            }

            set
            {
                _releaseLabel = value;
                RaisePropertyChanged("ReleaseLabel");
            }
        }
        private string _brandName;
        public string BrandName
        {
            get
            {
                return _brandName;
            }

            set
            {
                // BrandName is used elsewhere in this program as the brand argument of the webinar
                // query and as the prefix of the feed cache key.
                _brandName = value;
                RaisePropertyChanged("BrandName");
            }
        }
        private bool _selected;
        public bool Selected
        {
            get
            {
                return _selected;
            }

            set
            {
                _selected = value;
                RaisePropertyChanged("Selected");
            }
        }
    }
}
