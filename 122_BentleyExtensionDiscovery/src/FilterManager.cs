/*
 * Turns the registry include and exclude lists kept by RegistryFilterList into
 * Predicate<ExtensionDescriptor> filters, such as the ones SearchManager.FindExtensions or its
 * ExtensionFilter property accept. Each filter copies its list once, in its constructor, so a
 * predicate already handed out does not see entries added or removed later. Both filters treat a
 * null list as no list at all and let every descriptor pass.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Bentley.ExtensionDiscovery
{
    /// <summary>
    /// This class is a base-class for extention filters.
    /// </summary>
    internal abstract class ExtensionFilter
    {
        protected IList<string> m_extensionList;
        public abstract bool Filter(ExtensionDescriptor extensionDescriptor);
    }
    
    internal class IncludeFilter : ExtensionFilter
    {
        public IncludeFilter(string applicationName, string compatibility)
        {
            // GetExtensions returns null both when the list key is missing and when it holds no
            // locations, so an empty include list lets everything through rather than nothing.
            m_extensionList = RegistryFilterList.GetExtensions(ExtensionFilterType.Include, applicationName, compatibility);            
        }
        
        public override bool Filter(ExtensionDescriptor extensionDescriptor)
        {
            bool returnValue = true;
            
            if (m_extensionList != null)
            {
                returnValue = false;
                foreach (string @extension in m_extensionList)
                {
                    // This is an exact, case-sensitive match on the full path: with "C:\X\A.dll"
                    // listed, a Location of "c:\x\a.dll" is not included.
                    if (@extension == extensionDescriptor.Location)
                    {
                        returnValue = true;
                        break;
                    }
                }
            }
            
            return returnValue;
        }
    }
  
    internal class ExcludeFilter : ExtensionFilter
    {
        public ExcludeFilter(string applicationName, string compatibility)
        {
            m_extensionList = RegistryFilterList.GetExtensions(ExtensionFilterType.Exclude, applicationName, compatibility);
        }
        
        public override bool Filter(ExtensionDescriptor extensionDescriptor)
        {
            bool returnValue = true;
            
            if (m_extensionList != null)
            {
                foreach (string @extension in m_extensionList)
                {
                    if (@extension == extensionDescriptor.Location)
                    {
                        returnValue = false;
                        break;
                    }
                }
            }

            return returnValue;
        }
    }

    public static class FilterManager
    {
        /// <summary>
        /// The registry is read here, not when the predicate runs, so an empty or null
        /// applicationName or compatibility throws from this call via GetExtensions.
        /// </summary>
        static public Predicate<ExtensionDescriptor> GetIncludeFilter(string applicationName, string compatibility)
        {
            IncludeFilter includeFilter = new IncludeFilter(applicationName, compatibility);
            
            return new Predicate<ExtensionDescriptor>(includeFilter.Filter);
        }
        
        static public Predicate<ExtensionDescriptor> GetExcludeFilter(string applicationName, string compatibility)
        {
            ExcludeFilter excludeFilter = new ExcludeFilter(applicationName, compatibility);
            
            return new Predicate<ExtensionDescriptor>(excludeFilter.Filter);
        }
    }
}
