namespace Bentley.General {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// <para>This returns the general information contained in a file's Summary Information Property Set</para>
    /// </summary>
    public interface ISummaryInformation {
        
        /// <summary>
        /// <para>File name</para></summary>
        string FileName {
            // Every property here is read-only. Check Initialized before trusting any of the other
            // values.
            get;
        }
        
        /// <summary>
        /// <para>Title</para></summary>
        string Title {
            get;
        }
        
        /// <summary>
        /// <para>Subject</para></summary>
        string Subject {
            get;
        }
        
        /// <summary>
        /// <para>Author</para></summary>
        string Author {
            get;
        }
        
        /// <summary>
        /// <para>Keywords</para></summary>
        string Keywords {
            get;
        }
        
        /// <summary>
        /// <para>Comments</para></summary>
        string Comments {
            get;
        }
        
        /// <summary>
        /// <para>Template name</para></summary>
        string Template {
            get;
        }
        
        /// <summary>
        /// <para>Last author</para></summary>
        string LastAuthor {
            get;
        }
        
        /// <summary>
        /// <para>Revision number</para></summary>
        string RevNumber {
            get;
        }
        
        /// <summary>
        /// <para>Edit time</para></summary>
        uint EditTime {
            // This is unsigned, so it can never report a negative edit time.
            get;
        }
        
        /// <summary>
        /// <para>Last Printed Datetime</para></summary>
        System.DateTime LastPrinted {
            // The three date properties are non-nullable DateTime values, so a missing date cannot
            // be returned as null and must come back as some DateTime value.
            get;
        }
        
        /// <summary>
        /// <para>Created Datetime</para></summary>
        System.DateTime Created {
            get;
        }
        
        /// <summary>
        /// <para>Last Saved Datetime</para></summary>
        System.DateTime LastSave {
            get;
        }
        
        /// <summary>
        /// <para>Page Count</para></summary>
        int PageCount {
            // The counts are signed ints, unlike EditTime.
            get;
        }
        
        /// <summary>
        /// <para>Word Count</para></summary>
        int WordCount {
            get;
        }
        
        /// <summary>
        /// <para>Char count</para></summary>
        int CharCount {
            get;
        }
        
        /// <summary>
        /// <para>Application name</para></summary>
        string AppName {
            get;
        }
        
        /// <summary>
        /// <para>DocSecurity</para></summary>
        int DocSecurity {
            // This is exposed as a raw int with no enum, so callers compare numbers themselves.
            get;
        }
        
        /// <summary>
        /// <para>Category</para></summary>
        string Category {
            get;
        }
        
        /// <summary>
        /// <para>Company</para></summary>
        string Company {
            get;
        }
        
        /// <summary>
        /// <para>Manager</para></summary>
        string Manager {
            get;
        }
        
        /// <summary>
        /// <para>True indicates that the Summary Info property set was properly retrieved from the file, False else.</para></summary>
        bool Initialized {
            // The getter's return value is marshalled as a one-byte value (U1) rather than the
            // default four-byte Win32 BOOL. Keep this attribute when implementing the interface
            // across the C++/CLI boundary.
            [return: MarshalAs(UnmanagedType.U1)]
            get;
        }
    }
}
