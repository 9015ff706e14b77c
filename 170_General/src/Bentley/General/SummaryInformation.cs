/*
 * Holds document summary properties such as title, author, dates, counts and security level in
 * private fields and exposes each through a virtual read-only property for the ISummaryInformation
 * interface. No setters exist, so values can only change inside the class, while derived classes
 * may override any getter. A separate sealed helper type with a private constructor cannot be
 * created or inherited.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Bentley.General;

namespace Bentley.General
{
    public sealed class SummaryInformationHelper
    {
        /// <summary>
        /// As the only constructor and private, it blocks creating instances from outside the type,
        /// and sealing the class blocks subclasses.
        /// </summary>
        private SummaryInformationHelper()
        {
        }
    }
}

public class SummaryInformation : ISummaryInformation
{
    private string filename;
    private string title;
    private string subject;
    private string author;
    private string keywords;
    private string comments;
    private string temp;
    private string lastAuthor;
    private string revNumber;
    private uint editTime;
    /// <summary>
    /// Unassigned DateTime fields read as DateTime.MinValue, unassigned ints as zero and unassigned
    /// strings as null through their getters.
    /// </summary>
    private DateTime lastPrinted;
    private DateTime created;
    private DateTime lastSave;
    private int pageCount;
    private int wordCount;
    private int charCount;
    private string appName;
    private int docSecurity;
    private string category;
    private string manager;
    private string company;
    /// <summary>
    /// Backs Initialized and starts false; it is the only field given an explicit initial value.
    /// </summary>
    private bool readData = false;

    public virtual	bool	Initialized
    {
        get { return readData; }
    }   
    public virtual	string	FileName
    {
        get { return filename; }
    }
    public virtual	string	Title
    {
        get { return title; }
    }
    public virtual	string	Subject
    {
        get { return subject; }
    }
    public virtual	string	Author
    {
        get { return author; }
    }
    public virtual	string	Keywords
    {
        get { return keywords; }
    }
    public virtual	string	Comments
    {
        get { return comments; }
    }
    /// <summary>
    /// Template reads the field named temp rather than a field sharing its own name.
    /// </summary>
    public virtual	string	Template
    {
        get { return temp; }
    }
    public virtual	string	LastAuthor
    {
        get { return lastAuthor; }
    }
    public virtual	string	RevNumber
    {
        get { return revNumber; }
    }

    public virtual uint EditTime
    {
        get { return editTime; }
    }
    public virtual DateTime LastPrinted
    {
        get { return lastPrinted; }
    }
    public virtual DateTime Created
    {
        get { return created; }
    }
    public virtual DateTime LastSave
    {
        get { return lastSave; }
    }
    public virtual int PageCount
    {
        get { return pageCount; }
    }
    public virtual int WordCount
    {
        get { return wordCount; }
    }
    public virtual int CharCount
    {
        get { return charCount; }
    }
    public virtual	string	AppName
    {
        get { return appName; }
    }
    public virtual int DocSecurity
    {
        get { return docSecurity; }
    }	
    public virtual	string	Category
    {
        get { return category; }
    }
    public virtual	string	Company
    {
        get { return company; }
    }
    public virtual	string	Manager
    {
        get { return manager; }
    }
}
