// Stands in for the CAD platform's native core as far as the iModel publisher (201, ImodelPublisher) calls it: a file
// checked as an iModel target, converted in place, saved, given provenance, and protected by the host's
// digital-rights call. Provenance is the named table "Provenance" (one entry a source file); the iModel mark and the
// protection are the entries "File/IModel" and "DigitalRights/Protection" of the design file. Protection is refused
// for a file opened read-only or one that is already protected.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Bentley.DgnPlatform.Store;

namespace Bentley.DgnPlatform
    {
    /// <summary>The base part of a design file; a DgnFile* is one.</summary>
    public unsafe partial struct DgnFileBase
        {
        }

    /// <summary>Why a file is saved.</summary>
    public enum DgnSaveReasons
        {
        None = 0,
        ApplInitiated = 1,
        DGNSAVE_REASON_CHG_SECURITY = 0x40,
        }

    public unsafe partial struct DgnFile
        {
        /// <summary>A file open for writing can become an iModel.</summary>
        public static bool IsFileValidIModelTarget (DgnFile* file)
            {
            DesignFileData d = NativeStore.File (file);
            return null != d && !d.ReadOnly;
            }

        /// <summary>Marks the file as an iModel.</summary>
        public void ConvertToIModelInPlace ()
            {
            fixed (DgnFile* p = &this)
                {
                DesignFileData d = NativeStore.File (p);
                if (null == d)
                    return;
                d.Entry ("File", "IModel")["Converted"] = "true";
                m_dirty = true;
                }
            }

        /// <summary>The file's settings are kept in its tables, which the next save writes.</summary>
        public int SaveSettings (bool force)
            {
            fixed (DgnFile* p = &this)
                {
                if (null == NativeStore.File (p))
                    return DgnPlatformNativeModule.ERROR;
                m_dirty |= force;
                return DgnPlatformNativeModule.SUCCESS;
                }
            }

        public int Save (DgnSaveReasons reason, double timestamp)
            {
            fixed (DgnFile* p = &this)
                return DgnPlatformNativeModule.DgnFile_ProcessChanges (p, default (DgnSaveReason), timestamp);
            }
        }

    public unsafe partial struct ProvenanceManager
        {
        /// <summary>Records in the target that it was made from the source file; false without both files.</summary>
        public static bool AddProvenance (DgnFile* target, DgnFile* source)
            {
            DesignFileData t = NativeStore.File (target), s = NativeStore.File (source);
            if (null == t || null == s || t.ReadOnly)
                return false;
            var entry = t.Entry ("Provenance", s.Path);
            entry["Added"] = DateTime.UtcNow.ToString ("o", CultureInfo.InvariantCulture);
            target->m_dirty = true;
            return true;
            }
        }

    /// <summary>The host's digital-rights (file protection) calls.</summary>
    public static unsafe class DigitalRightsManager
        {
        public const int DRM_STATUS_AlreadyProtected = 0x15001;
        const string Table = "DigitalRights", Name = "Protection";

        /// <summary>Protects the file: with a password when one is given, else for everyone; the rights export and
        /// print and an expiry date go with it. 0 on success.</summary>
        public static int Protect (DgnFileBase* file, string password, bool allowExport, bool allowPrint, DateTime? expiry)
            {
            DgnFile* f = (DgnFile*)file;
            DesignFileData d = NativeStore.File (f);
            if (null == d)
                return DgnPlatformNativeModule.ERROR;
            if (d.ReadOnly)
                return DgnPlatformNativeModule.DGNFILE_ERROR_ReadOnly;
            if (IsProtected (f))
                return DRM_STATUS_AlreadyProtected;
            var e = d.Entry (Table, Name);
            e["Mode"] = String.IsNullOrEmpty (password) ? "Everyone" : "Password";
            if (!String.IsNullOrEmpty (password))
                using (var sha = SHA256.Create ())
                    e["PasswordHash"] = Convert.ToBase64String (sha.ComputeHash (Encoding.UTF8.GetBytes (password)));
            e["Export"] = allowExport.ToString ();
            e["Print"] = allowPrint.ToString ();
            if (expiry.HasValue)
                e["Expiry"] = expiry.Value.ToUniversalTime ().ToString ("o", CultureInfo.InvariantCulture);
            f->m_dirty = true;
            return DgnPlatformNativeModule.SUCCESS;
            }

        public static bool IsProtected (DgnFile* file)
            {
            DesignFileData d = NativeStore.File (file);
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> t;
            return null != d && d.Tables.TryGetValue (Table, out t) && t.ContainsKey (Name);
            }
        }
    }
