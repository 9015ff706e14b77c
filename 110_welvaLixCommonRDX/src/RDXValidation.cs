/*
 * Carries the outcome of validating one record: its position, source file, type number,
 * description, overall result and a list of detail entries. The constructor sets all of these, and
 * AddDetls later extends the detail list.
 */
#pragma warning disable CS1591

using System;
using System.Collections.Generic;
using System.Linq;
using welvaLix.Common.RDX.Interfaces;

namespace welvaLix.Common.RDX
{
    public class RDXValidation
    {
        /// <summary>
        /// Index has no setter, so only the constructor fixes it.
        /// </summary>
        private long m_Index;
        private string m_FilePath;
        private int m_TypeStringNo;
        /// <summary>
        /// The constructor does not set this, so it stays null until assigned.
        /// </summary>
        private string m_TypeString;
        private string m_ImportDesc;
        private Common.ValidationResults m_ValidationResult;
        private List<ValidationDetl> m_ValidationDetls;

        public long Index
        {
            get
            {
                return m_Index;
            }
        }

        public string FilePath
        {
            get
            {
                return m_FilePath;
            }
            set
            {
                m_FilePath = value;
            }
        }

        /// <summary>
        /// Computed from FilePath on each read using FileInfo.Name; for example, data/a.rdx gives
        /// a.rdx. A null FilePath makes the FileInfo constructor throw ArgumentNullException.
        /// </summary>
        public string FileName
        {
            get
            {
                System.IO.FileInfo x = new System.IO.FileInfo(m_FilePath);
                return x.Name;
            }
        }

        public int TypeStringNo
        {
            get
            {
                return m_TypeStringNo;
            }

            set
            {
                m_TypeStringNo = value;
            }
        }

        public string TypeString
        {
            get
            {
                return m_TypeString;
            }

            set
            {
                m_TypeString = value;
            }
        }

        public string ImportDesc
        {
            get
            {
                return m_ImportDesc;
            }

            set
            {
                m_ImportDesc = value;
            }
        }

        public Common.ValidationResults ValidationResult
        {
            get
            {
                return m_ValidationResult;
            }

            set
            {
                m_ValidationResult = value;
            }
        }

        public List<ValidationDetl> ValidationDetls
        {
            get
            {
                return m_ValidationDetls;
            }

            set
            {
                m_ValidationDetls = value;
            }
        }

        /// <summary>
        /// The detail list is stored as passed, not copied. Later AddDetls calls therefore also
        /// change the caller's list, and a null list here makes AddDetls throw.
        /// </summary>
        public RDXValidation(long Index, int TypeStringNo, string FilePath, string ImportDesc, Common.ValidationResults Result, List<ValidationDetl> ValidationDetls)
        {
            m_Index = Index;
            this.FilePath = FilePath;
            m_TypeStringNo = TypeStringNo;
            m_ImportDesc = ImportDesc;
            m_ValidationResult = Result;
            m_ValidationDetls = ValidationDetls;
        }

        /// <summary>
        /// Appends the entries of Detls after the existing ones, keeping their order. A null Detls
        /// throws NullReferenceException at ToArray.
        /// </summary>
        public void AddDetls(List<ValidationDetl> Detls)
        {
            m_ValidationDetls.AddRange(Detls.ToArray());
        }
    }
}
