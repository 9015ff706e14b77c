/*
 * Copies an ISM DGN repository file and turns the copy into a protected iModel. Publish derives
 * the target path from the source name when none is set, refuses to overwrite, copies the file,
 * and opens both repositories for their native DgnFile pointers. It converts the copy in place
 * when allowed, adds provenance, applies password or everyone protection, and saves. Any failure
 * after the copy deletes the target and rethrows; the finally block closes both repositories,
 * leaving the source closed after every call.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Bentley.ECSystem;
using Bentley.DgnPlatform;

using Bentley.Structural.Ism.Api;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository;

namespace Bentley.Structural.Ism.Engine.Support
{
    public partial class ImodelPublisher
    {
        /// <summary>Gets or sets the path of the target iModel.</summary>
        public string TargetImodelPath
        {
            get
            {
                return m_targetIModelPath;
            }
            set
            {
                // A null or empty path makes Publish derive the target from the source file name.
                m_targetIModelPath = value;
            }
        }

        /// <summary>Gets the password of the target i Model.</summary>
        public string Password
        {
            get
            {
                return m_password;
            }
            set
            {
                m_password = value;
            }
        }

        /// <summary>Policy regardinfg exipry date for the iModel file.</summary>
        public DateTime? ExpiryDate
        {
            get
            {
                return m_expiryDate;
            }
            set
            {
                m_expiryDate = value;
            }
        }

        /// <summary>Policy regarding allowing export for the iModel file.</summary>
        public bool AllowExport
        {
            get
            {
                return m_allowExport;
            }
            set
            {
                m_allowExport = value;
            }
        }

        /// <summary>Policy regarding allowing print for the iModel file.</summary>
        public bool AllowPrint
        {
            get
            {
                return m_allowPrint;
            }
            set
            {
                m_allowPrint = value;
            }
        }

        /// <summary>Publishes the ISM DGN repository as a protected iModel file.</summary>
        public void Publish()
        {
            // GetFullPath resolves a relative repository path against the current directory, so a
            // derived target path is absolute too.
            string ismFilePath = System.IO.Path.GetFullPath(m_ismDgnRepository.Path);
            var imodelFilePath = m_targetIModelPath;

            if (String.IsNullOrEmpty(imodelFilePath))
            {
                // The dot is prefixed here because IsmFileExt has none, so the check matches
                // "model.ism.dgn" in any letter case but not "modelism.dgn".
                if (ismFilePath.EndsWith(String.Concat(".", IsmFileExt), StringComparison.InvariantCultureIgnoreCase))
                {
                    // Strips the 7 characters of "ism.dgn" and appends "i.dgn", so "model.ism.dgn"
                    // becomes "model.i.dgn".
                    imodelFilePath = ismFilePath.Substring(0, ismFilePath.Length - IsmFileExt.Length) + ImodelFileExt;
                }
                else
                {
                    // ChangeExtension adds the missing dot and replaces only the last extension,
                    // so "model.dgn" becomes "model.i.dgn".
                    imodelFilePath = Path.ChangeExtension(ismFilePath, ImodelFileExt);
                }
            }

            // Checked before the try blocks so an existing file is never overwritten, nor removed
            // by the cleanup that deletes the target path.
            if (File.Exists(imodelFilePath))
            {
                throw new Exception("Destination file already exists");
            }

            try
            {
                // A failed copy is wrapped and rethrown without going through the delete cleanup
                // below.
                File.Copy(ismFilePath, imodelFilePath);
            }
            catch (Exception e)
            {
                throw new Exception("Failed to copy source file to the destination", e);
            }

            IsmDgnRepository targetRepository = null;
            try
            {
                try
                {
                    unsafe
                    {
                        DgnFile* targetDgnFile = null;
                        DgnFile* ismDgnFile = null;
                        try
                        {
                            // The source is opened only if closed; the finally block closes it
                            // either way.
                            if (!m_ismDgnRepository.IsOpen)
                            {
                                m_ismDgnRepository.OpenConnection(true);
                            }
                            IntPtr sourceDgnFileNative = m_ismDgnRepository.DgnFile.GetNative();
                            ismDgnFile = (DgnFile*)sourceDgnFileNative.ToPointer();
                        }
                        catch ( Exception e )
                        {
                            throw new Exception("Failed to open source ISM repository", e);
                        }

                        try
                        {
                            // Opens the fresh copy as its own repository so its DgnFile can be
                            // edited separately from the source.
                            targetRepository = new IsmDgnRepository(imodelFilePath);
                            targetRepository.OpenConnection(false);
                            IntPtr targetDgnFileNative = targetRepository.DgnFile.GetNative();
                            targetDgnFile = (DgnFile*)targetDgnFileNative.ToPointer();
                        }
                        catch ( Exception e )
                        {
                            throw new Exception("Failed to open target ISM repository", e);
                        }

                        // When the file does not qualify as an iModel target, conversion is
                        // skipped and provenance and protection are still applied.
                        if (DgnFile.IsFileValidIModelTarget(targetDgnFile))
                        {
                            targetDgnFile->ConvertToIModelInPlace();
                        }

                        // AddProvenance is given the target and source pointers; a false result
                        // goes through the cleanup that deletes the target.
                        if ( !AddProvenance( targetDgnFile, ismDgnFile ) )
                        {
                            throw new Exception("Failed to add provenance data in dgn file");
                        }

                        if (!String.IsNullOrEmpty(m_password))
                        {
                            // A nonzero status from either protection call is treated as failure.
                            if (ApplyProtectionForPassword((DgnFileBase*)targetDgnFile) != 0)
                            {
                                throw new Exception("Failed to apply password protection to the dgn");
                            }
                        }
                        else
                        {
                            if (ApplyProtectionForEveryone((DgnFileBase*)targetDgnFile) != 0)
                            {
                                throw new Exception("Failed to apply everyone protection to the dgn");
                            }
                        }

                        // Settings and the file are saved before the finally block closes the
                        // connection, so the edits above are persisted.
                        targetDgnFile->SaveSettings(true);
                        targetDgnFile->Save(DgnSaveReasons.ApplInitiated, 0.0);
                    }
                }
                catch (Exception)
                {
                    // We failed to preprocess the target dgn file, try to clean it up so we don't leave garbaage lying around
                    try
                    {
                        // The target is closed and nulled before deletion so the file is not held
                        // open and the finally block does not close it a second time.
                        if (null != targetRepository)
                        {
                            targetRepository.CloseConnection();
                            targetRepository = null;
                        }

                        File.Delete(imodelFilePath);
                    }
                    catch (Exception)
                    {
                        // Failure while trying to clean up.
                    }
                    // Errors from the cleanup itself are swallowed, and the original exception is
                    // rethrown with its stack trace.
                    throw;
                }
            }
            finally
            {
                // We have to close the ISM repository here regardless of what the caller wants.
                if (null != m_ismDgnRepository)
                {
                    // Closes the source even when the caller had it open before Publish, so
                    // callers must reopen it for further use.
                    m_ismDgnRepository.CloseConnection();
                }
                if (null != targetRepository)
                {
                    targetRepository.CloseConnection();
                }
            }
        }

        /// <summary>Constructor</summary>
        public ImodelPublisher(IsmDgnRepository ismDgnRepository)
        {
            if (null == ismDgnRepository)
            {
                throw new ArgumentNullException("ismDgnRepository");
            }

            m_ismDgnRepository = ismDgnRepository;
            m_targetIModelPath = null; /*  By default we'll put the iModel file next to the ism .dgn file. */
            m_password = null;
            m_allowExport = true; /* By default we'll allow export of the iModel file */
            m_allowPrint = true; /* By default we'll allow printing iModel file */
        }

        // Private member data
        IsmDgnRepository m_ismDgnRepository;
        string m_targetIModelPath;
        string m_password;
        DateTime? m_expiryDate;
        bool m_allowExport;
        bool m_allowPrint;        

        // Private static properties
        static private string IsmFileExt
        {
            get
            {
                return "ism.dgn";
            }
        }

        static private string ImodelFileExt
        {
            get
            {
                return "i.dgn";
            }
        }
    }
}
