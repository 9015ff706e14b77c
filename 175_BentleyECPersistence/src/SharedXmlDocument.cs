/*
 * Keeps an XML file on disk in step with an in-memory XmlDocument that several processes can
 * share. The constructor checks the arguments and, when allowed, creates the file from default
 * text. GetDocument then loads it, reusing the cached document while the file's last write time
 * equals the one recorded at load. For edits, Lock opens the file exclusively and loads it through
 * that handle; UnlockAndSave or UnlockAndRevert then writes back or rereads before releasing it
 * and restoring the file's attributes. Each open is tried up to the timeout count with a
 * one-second pause on sharing errors, and invalid XML can be reset to DefaultXmlString.
 */
namespace Bentley.EC.Persistence
   {
   using System;
   using System.Text;
   using System.IO;
   using System.Xml;
   using System.Threading;
   using System.ServiceModel;
   using System.ServiceModel.Channels;
   using System.Globalization;
   
   /// <summary>
   /// Instances take no in-process lock, so the exclusive file handle guards against other handles
   /// but not against concurrent calls on one instance.
   /// </summary>
   public class SharedXmlDocument : IDisposable
       {
       /// <summary>
       /// HResult of an IOException raised when another handle holds the file; GetDocument and Lock
       /// sleep and retry on it.
       /// </summary>
       private const int      HRESULT_SHARING_VIOLATION = unchecked((int)0x80070020);
       /// <summary>
       /// Generic I/O HResult; both retry loops treat it like a sharing violation when it appears
       /// on an exception that is not an IOException, since IOException is caught earlier.
       /// </summary>
       private const int      HRESULT_COR_E_IO = unchecked((int)0x80131620);

       private XmlDocument    m_xmlDocument;
       private String         m_fileName;
       /// <summary>
       /// Non-null while this instance holds the file open with FileShare.None; the unlock paths
       /// and HandleXmlReadError close it and set it back to null.
       /// </summary>
       private FileStream     m_lockStream = null;
       /// <summary>
       /// Number of load or open attempts; since each sharing failure sleeps 1000 ms, a value of 5
       /// waits about five seconds before giving up.
       /// </summary>
       private uint           m_timeout;
       /// <summary>
       /// Last write time read just before the latest load or write; DateTime.MinValue marks the
       /// cache as unusable so the next GetDocument reloads.
       /// </summary>
       private DateTime       m_loadTimeStamp;
       private bool           m_disposed;
       /// <summary>
       /// Null or empty turns off the reset of invalid XML in HandleXmlReadError.
       /// </summary>
       private String         m_defaultXmlString;
       /// <summary>
       /// Attributes put back on the file after each unlock, since Lock sets them to Normal to open
       /// the file for writing.
       /// </summary>
       private FileAttributes m_attributes = FileAttributes.Normal;
       
       [CLSCompliant(false)]
       public SharedXmlDocument (String filename, String defaultText, FileAttributes attributes, uint timeout)
           : this( filename, defaultText, attributes, true, timeout )
           {
           }

      [CLSCompliant(false)]
      public SharedXmlDocument (String filename, String defaultText, FileAttributes attributes, bool create, uint timeout)
           {
           // defaultText is needed only when the file may be created; with create false a null
           // value is accepted.
           if (create && null == defaultText)
              throw new ArgumentNullException("defaultText");
               
           if (null == filename)
               throw new ArgumentNullException( "filename" );
           if (filename.Length == 0)
               throw new ArgumentOutOfRangeException( "filename", "value can not be an empty string" );
           if (0 == timeout)
               throw new ArgumentOutOfRangeException( "timeout", "value must be greater then zero" );
           
           // A missing file is created only when create is true; otherwise the constructor fails
           // with FileNotFoundException.
           if (!File.Exists( filename ))
               {
               if (!create)
                   throw new FileNotFoundException( filename );

               FileStream   stream;
               StreamWriter writer;
               // Missing parent directories are created first because FileStream does not create
               // them.
               String dirPath = Directory.GetParent(filename).FullName;
               if (!Directory.Exists(dirPath))
                   {
                   Directory.CreateDirectory(dirPath);
                   }

               // CreateNew fails with IOException rather than overwriting if the file appeared
               // after the Exists check.
               stream = new FileStream( filename, FileMode.CreateNew );

               // Disposing the writer also closes the stream, so the file is released before
               // SetAttributes; the UTF-8 encoder writes a byte order mark and WriteLine adds a
               // trailing newline.
               using ( writer = new StreamWriter( stream, System.Text.Encoding.UTF8) )
                  writer.WriteLine(defaultText);
                   
               // Attributes are applied only after writing, so a ReadOnly value does not block the
               // initial write.
               File.SetAttributes( filename, attributes );
               }
           else
               attributes = File.GetAttributes( filename );
               
           // For an existing file the attributes argument is replaced by the file's current
           // attributes, so unlocking restores what was on disk.
           m_fileName = filename;
           m_attributes = attributes;
           m_timeout = timeout;
           }
				
       /// <summary>
       /// Returns the cached document when the file is unchanged, otherwise reloads it from disk,
       /// retrying while another process holds it; the same XmlDocument instance is reloaded in
       /// place rather than replaced.
       /// </summary>
       public XmlDocument GetDocument ()
           {
           int     timeout;
           DateTime previousTimeStamp;
           
           if (m_disposed)
               throw Bentley.Exceptions.ThrowingPolicy.Apply (new ObjectDisposedException ("SharedXmlDocument"));
               
           // The write-time check applies only after a successful load; MinValue, set on any
           // failure, forces a reload.
           if (null != m_xmlDocument && DateTime.MinValue != m_loadTimeStamp)
               {
               previousTimeStamp = File.GetLastWriteTime( m_fileName );
               
               // Exact comparison: any change to the file's last write time since the recorded
               // load causes a full reload below.
               if (DateTime.Equals (m_loadTimeStamp, previousTimeStamp))
                   return m_xmlDocument;
               }
            
           if (null == m_xmlDocument)
               m_xmlDocument = new XmlDocument () { XmlResolver = null };
               
           // Each pass is one attempt; success reaches the break at the end, while a retryable
           // error sleeps and continues, so timeout equals m_timeout only when every attempt
           // failed that way.
           for (timeout = 0; timeout < m_timeout; timeout++)
               {
               try
                   {
                   // The time is read before Load, so a write landing between the two leaves an
                   // older stamp and the next call reloads.
                   m_loadTimeStamp = File.GetLastWriteTime( m_fileName );
                   m_xmlDocument.Load( m_fileName );
                   }
               catch (XmlException ex)
                   {
                   m_loadTimeStamp = DateTime.MinValue;
                   // HandleXmlReadError returns true whenever DefaultXmlString is set but rewrites
                   // the file only while a lock stream is open; the retry here loads once more and
                   // any error from it propagates.
                   if (HandleXmlReadError(ex))
                        {
                        m_loadTimeStamp = File.GetLastWriteTime( m_fileName );
                        m_xmlDocument.Load( m_fileName );
                        break;
                        }
                    else
                        {
                        throw;
                        }
                   }
               catch (IOException ex)
                   {
                   m_loadTimeStamp = DateTime.MinValue;
                   Logger.Instance.warning (ex.ToString());
                   Type type = typeof(System.Exception);
                   if (type != null)
                       {
                       // HResult is read by reflection with NonPublic included so it can be
                       // obtained even where the property is not public.
                       System.Reflection.PropertyInfo propInfo = type.GetProperty("HResult", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                       if (propInfo != null)
                           {
                           object hResult = propInfo.GetValue(ex, null);
                           // Only a sharing violation is retried; any other IOException is
                           // rethrown after being logged.
                           if (hResult != null && HRESULT_SHARING_VIOLATION == (int)hResult)
                               {
                               // we are unable to open the file because it is already open by another process
                               System.Threading.Thread.Sleep (1000);
                               continue;
                               }
                           }
                       }
                   throw;
                   }
               catch (Exception ex)
                   {
                   m_loadTimeStamp = DateTime.MinValue;
                   Logger.Instance.warning (ex.ToString());
                   Type type = typeof(System.Exception);
                   if (type != null)
                       {
                       System.Reflection.PropertyInfo propInfo = type.GetProperty("HResult", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                       if (propInfo != null)
                           {
                           object hResult = propInfo.GetValue(ex, null);
                           if (hResult != null && HRESULT_COR_E_IO == (int)hResult)
                               {
                               // we are unable to open the file because it is already open by another process
                               System.Threading.Thread.Sleep (1000);
                               continue;
                               }
                           }
                       }

                   throw;
                   }

               break;
               }
               
           // Example: with m_timeout 3 and the file held throughout, attempts 0, 1 and 2 each
           // sleep and continue, the counter reaches 3 and this throws after about three seconds.
           if (timeout == m_timeout)
               throw new Exception ("Failed to read " + m_fileName + " because it is open by another process");
           
           return m_xmlDocument;
           }
       
       /// <summary>
       /// Reports the parse error through the handling policy and tells the caller whether to
       /// retry: true when DefaultXmlString is non-empty. If a lock stream is held, the file is
       /// overwritten with the default text as UTF-8 without a byte order mark, and the stream is
       /// closed and cleared, releasing the lock, so callers must reopen it themselves.
       /// </summary>
       bool HandleXmlReadError(XmlException ex)
            {
            if (!String.IsNullOrEmpty (DefaultXmlString))
                {
                Bentley.Exceptions.HandlingPolicy.Apply (String.Format (CultureInfo.InvariantCulture, "Failed to read xml document at '{0}' due to invalid xml.  Resetting the document to the value of the DefaultXmlString property.", m_fileName), ex);
                if (null != m_lockStream)
                    {
                    // Truncating first leaves no tail of the old content after the shorter default
                    // text.
                    m_lockStream.SetLength (0);
                    byte[] bytes = Encoding.UTF8.GetBytes (DefaultXmlString);
                    m_lockStream.Write (bytes, 0, bytes.Length);
                    m_lockStream.Flush ();
                    m_lockStream.Close ();
                    m_lockStream = null;
                    }                
                return true;
                }
            
            Bentley.Exceptions.HandlingPolicy.Apply (String.Format (CultureInfo.InvariantCulture, "Failed to read xml document at '{0}' due to invalid xml.  Set the DefaultXmlString property to automatically reset the document.", m_fileName), ex);
            return false;
            }

       /// <summary>
       /// Attempt count given to the constructor, always greater than zero.
       /// </summary>
       [CLSCompliant(false)]
       public uint Timeout
           {
           get { return m_timeout; }
           }

       /// <summary>
       /// Can be set at any time; it takes effect on the next parse failure in any of the loading
       /// or unlocking methods.
       /// </summary>
       public String DefaultXmlString
           {
           get { return m_defaultXmlString; }
           set { m_defaultXmlString = value; }
           }
					
       /// <summary>
       /// Opens the file exclusively and loads it through that handle, so other processes cannot
       /// read or write it until an unlock; a call while already locked returns without reloading.
       /// </summary>
       public void Lock ()
           {
           int timeout;
           
           if (m_disposed)
               throw Bentley.Exceptions.ThrowingPolicy.Apply (new ObjectDisposedException ("SharedXmlDocument"));
           
           if (null != m_lockStream)
               return;
               
           if (null == m_xmlDocument)
               m_xmlDocument = new XmlDocument () { XmlResolver = null };

           for (timeout = 0; timeout < m_timeout; timeout++)
               {
               try
                   {
                   m_loadTimeStamp = File.GetLastWriteTime (m_fileName);
                   // ReadOnly and other attributes are cleared so the file can be opened for
                   // writing; they are restored from m_attributes on unlock.
                   File.SetAttributes( m_fileName, FileAttributes.Normal );
                    
                   // FileShare.None makes other readers, including other instances' GetDocument,
                   // fail with a sharing violation and retry.
                   m_lockStream        = new FileStream( m_fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None );
                   // Loading through the lock stream rather than by path keeps the exclusive
                   // handle open for the later save or revert.
                   m_xmlDocument.Load (new XmlTextReader (new StreamReader (m_lockStream)) { XmlResolver = null });
                   }
               catch (XmlException ex)
                   {
                   m_loadTimeStamp = DateTime.MinValue;
                   // The stream was assigned before Load failed, so a true result means the file
                   // was reset to the default text and the stream closed; it is reopened and
                   // reloaded once, without further retry.
                   if (HandleXmlReadError(ex))
                        {
                        m_loadTimeStamp = File.GetLastWriteTime (m_fileName);
                         File.SetAttributes( m_fileName, FileAttributes.Normal );
                        
                        m_lockStream        = new FileStream( m_fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None );
                        m_xmlDocument.Load (new XmlTextReader (new StreamReader (m_lockStream)) { XmlResolver = null });
                        break;
                        }
                    else
                        {
                        // Without a reset the handle is released and attributes restored so the
                        // file is not left locked when the error propagates.
                        if (null != m_lockStream)
                            {
                            m_lockStream.Close ();
                            m_lockStream = null;
                            File.SetAttributes( m_fileName, m_attributes );
                            }
                        throw;
                        }
                   }
               catch (IOException ex)
                   {
                   // MinValue ensures a later GetDocument reloads rather than trusting the stamp
                   // taken above.
                   m_loadTimeStamp = DateTime.MinValue;
                   Logger.Instance.warning (ex.ToString());
                   Type type = typeof(System.Exception);
                   if (type != null)
                       {
                       System.Reflection.PropertyInfo propInfo = type.GetProperty("HResult", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                       if (propInfo != null)
                           {
                           object hResult = propInfo.GetValue(ex, null);
                           if (hResult != null)
                               {
                               { 
                                   // This logging only records the HResult, helping tell sharing
                                   // violations from other I/O failures.
                                   if (Logger.Instance.isSeverityEnabled(Bentley.Logging.SEVERITY.LOG_WARNING))
                                   {
                                       int val = (int)hResult;
                                       Logger.Instance.warning(string.Format(System.Globalization.CultureInfo.CurrentCulture, "SharedXmlDocument.Lock(IOException) HResult Value = {0}", val.ToString(System.Globalization.CultureInfo.CurrentCulture)));
                                   }
                                   
                               }
 // Reached only with a non-null hResult; a sharing violation waits one second and tries again,
 // anything else falls through to the rethrow.
 if (HRESULT_SHARING_VIOLATION == (int)hResult)
                                   {
                                   // we are unable to open the file because it is already open by another process
                                   System.Threading.Thread.Sleep (1000);
                                   continue;
                                   }
                               }
                           else
                               {
                               {
                                   if (Logger.Instance.isSeverityEnabled(Bentley.Logging.SEVERITY.LOG_WARNING))
                                   {
                                       Logger.Instance.warning(string.Format(System.Globalization.CultureInfo.CurrentCulture, "SharedXmlDocument.Lock(IOException) obj = <null>" ));
                                   }
                                
                                }
                               }
                           }
                       else
                           {
                           {
                               if (Logger.Instance.isSeverityEnabled(Bentley.Logging.SEVERITY.LOG_WARNING))
                               {
                                   Logger.Instance.warning(string.Format(System.Globalization.CultureInfo.CurrentCulture, "SharedXmlDocument.Lock(IOException) HResult = <undefined>" ));
                               }
                               
                            }
                           }
                       }
                   throw;
                   }
               catch (Exception ex)
                   {
                   m_loadTimeStamp = DateTime.MinValue;
                   Logger.Instance.warning (ex.ToString());
                   Type type = typeof(System.Exception);
                   if (type != null)
                       {
                       System.Reflection.PropertyInfo propInfo = type.GetProperty("HResult", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                       if (propInfo != null)
                           {
                           object hResult = propInfo.GetValue(ex, null);
                           if (hResult != null)
                               {
                               {
                                   if (Logger.Instance.isSeverityEnabled(Bentley.Logging.SEVERITY.LOG_WARNING))
                                   {
                                       int val = (int)hResult;
                                       Logger.Instance.warning(string.Format(System.Globalization.CultureInfo.CurrentCulture, "SharedXmlDocument.Lock(Exception) HResult Value = {0}", val.ToString(System.Globalization.CultureInfo.CurrentCulture)));
                                   }

                                }
 // Non-IO exceptions carrying HRESULT_COR_E_IO are retried like sharing violations; others are
 // rethrown.
 if (HRESULT_COR_E_IO == (int)hResult)
                                   {
                                   // we are unable to open the file because it is already open by another process
                                   System.Threading.Thread.Sleep (1000);
                                   continue;
                                   }
                               }
                           else
                               {
                               {
                                   if (Logger.Instance.isSeverityEnabled(Bentley.Logging.SEVERITY.LOG_WARNING))
                                   {
                                       Logger.Instance.warning(string.Format(System.Globalization.CultureInfo.CurrentCulture, "SharedXmlDocument.Lock(Exception) obj = <null>" ));
                                   }

                                }
                               }
                           }
                       else
                           {
                           {
                               if (Logger.Instance.isSeverityEnabled(Bentley.Logging.SEVERITY.LOG_WARNING))
                               {
                                   Logger.Instance.warning(string.Format(System.Globalization.CultureInfo.CurrentCulture, "SharedXmlDocument.Lock(Exception) HResult = <undefined>" ));
                               }
                            }
                           }
                       }

                   throw;
                   }

               break;
               }

           // All attempts ended in a retryable error, so no lock is held when this throws.
           if (timeout == m_timeout)
               throw new Exception ("Failed to obtain lock for " + m_fileName);

           }

       /// <summary>
       /// Writes the in-memory document over the locked file, then releases the lock; without a
       /// held lock it does nothing, so edits made without Lock are not written.
       /// </summary>
       public void UnlockAndSave ()
           {
           if (m_disposed)
               throw Bentley.Exceptions.ThrowingPolicy.Apply (new ObjectDisposedException ("SharedXmlDocument"));
               
           if (null == m_lockStream)
               return;
               
           try
               {
               // Truncate first so a shorter document leaves no tail of the old content.
               m_lockStream.SetLength (0);
               m_xmlDocument.Save (new XmlTextWriter (new StreamWriter (m_lockStream, System.Text.Encoding.UTF8)));
               m_lockStream.Flush();
               m_lockStream.Close();
               m_lockStream = null;
               // Attributes are restored only after the handle is closed.
               File.SetAttributes( m_fileName, m_attributes );
               // Recording the new write time lets the next GetDocument return the saved document
               // without rereading it.
               m_loadTimeStamp = File.GetLastWriteTime( m_fileName );
               }
           catch (XmlException ex)
               {
               // A true result with the stream still open resets the file to DefaultXmlString and
               // releases the lock, while the in-memory document keeps the edits.
               if (HandleXmlReadError(ex))
                    {
                    File.SetAttributes( m_fileName, m_attributes );
                    m_loadTimeStamp = File.GetLastWriteTime( m_fileName );
                    }
               else
                   {
                   throw;
                   }
               }
           catch (Exception ex)
               {
               Logger.Instance.error ("Caught an Exception trying to unlock and save the file '{0}'", m_fileName);
               Logger.Instance.error (ex.ToString());
       
               // Other errors propagate without m_lockStream being closed here.
               throw;
               }
           }
           
       /// <summary>
       /// Discards in-memory edits by reloading the document from the locked file, then releases
       /// the lock; without a held lock it does nothing.
       /// </summary>
       public void UnlockAndRevert()
           {
           if (m_disposed)
               throw Bentley.Exceptions.ThrowingPolicy.Apply (new ObjectDisposedException ("SharedXmlDocument"));
               
           if (null == m_lockStream)
               return;
               
           try
               {
               // Rewinds to the start, since the load in Lock advanced the stream position.
               m_lockStream.Seek(0, SeekOrigin.Begin);
               m_xmlDocument.Load (new XmlTextReader (new StreamReader (m_lockStream)) { XmlResolver = null });
               m_lockStream.Close();
               m_lockStream = null;
               File.SetAttributes( m_fileName, m_attributes );
               m_loadTimeStamp = File.GetLastWriteTime( m_fileName );
               }
           catch (XmlException ex)
               {
               if (HandleXmlReadError(ex))
                    {
                    File.SetAttributes( m_fileName, m_attributes );
                    m_loadTimeStamp = File.GetLastWriteTime( m_fileName );
                    }
               else
                   {
                   throw;
                   }
               }
           catch (Exception ex)
               {
               Logger.Instance.error ("Caught an Exception trying to unlock and revert the file '{0}'", m_fileName);
               Logger.Instance.error (ex.ToString());
       
               throw;
               }
           finally
               {
               // Runs on every path, so the exclusive handle is released even when reloading
               // fails; attributes are restored only on the paths above.
               if (null != m_lockStream)
                   {
                   m_lockStream.Close();
                   m_lockStream = null;
                   }
               }
           }

       /// <summary>
       /// Releases any held lock without saving or restoring attributes; afterwards GetDocument,
       /// Lock and both unlock methods throw ObjectDisposedException.
       /// </summary>
       public void Dispose()
           {
           Dispose(true);
           GC.SuppressFinalize(this);           
           }

       /// <summary>
       /// With disposing false the stream is not touched and only the flag is set.
       /// </summary>
       protected void Dispose( bool disposing )
           {
           if (disposing && null != m_lockStream)
               m_lockStream.Dispose();
           
           m_disposed = true;
           }
       }
   }
