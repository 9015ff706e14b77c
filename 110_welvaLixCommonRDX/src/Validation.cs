/*
 * Base class for importable records that collect validation results. Each record carries an Import
 * flag, the names of the files it came from, a list of ValidationDetl entries and an overall
 * ValidationStatus. AddValidationDetl and Append pass every new result through the status setter,
 * which can only raise the status; ClearValidation resets it. Subclasses supply StringTypeNo, ID
 * and Desc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using welvaLix.Common.RDX.Interfaces;

namespace welvaLix.Common.RDX
{
    [Serializable()]
    public abstract partial class Validation : iaSaImportObj
    {
        /// <summary>
        /// Chooses the order used by get_SortedValidationDetls: ErrorFirst puts higher
        /// ValidationResults values first, and WarningFirst puts lower ones first.
        /// </summary>
        public enum SortOrder
        {
            None,
            ErrorFirst,
            WarningFirst
        }

        private bool _Import;
        private Common.ValidationResults _ValidationStatus;

        private List<ValidationDetl> _ValidationDetls;

        private List<string> _FileName;




        public Validation()
        {
            _Import = true;
            _ValidationStatus = Common.ValidationResults.NotValidated;
            _ValidationDetls = new List<ValidationDetl>();
            _FileName = new List<string>();

            // Common.Init takes an object by ref, so this is first copied into a local variable
            // that can be passed.
            object V = this;
            Common.Init(ref V);
        }

        public abstract int StringTypeNo { get; }
        public abstract string ID { get; set; }
        public abstract string Desc { get; set; }

        public bool Import
        {
            get => _Import;
            set => _Import = value;
        }

        public Common.ValidationResults ValidationStatus
        {
            get => _ValidationStatus;
            set
            {
                // The status only moves up. Negative values are ignored, and a value replaces the
                // current one only when its integer is larger. For example, with a current value
                // of 1, setting 3 gives 3, and then setting 2 leaves 3.
                if ((int)value < 0)
                    return;

                if ((int)value > (int)_ValidationStatus)
                    _ValidationStatus = value;
            }
        }

        public List<string> FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

        public List<ValidationDetl> ValidationDetls
        {
            get { return _ValidationDetls; }
            set { _ValidationDetls = value; }
        }

        /// <summary>
        /// None and unknown values return the live list itself, so changes to the result change the
        /// record. The sorted cases return a new list, and because OrderBy is stable, entries with
        /// equal results keep their insertion order.
        /// </summary>
        [SpecialName] public List<ValidationDetl> get_SortedValidationDetls(SortOrder Sort)
        {
            switch (Sort)
            {
                case SortOrder.None:
                    {
                        return _ValidationDetls;
                    }

                case SortOrder.ErrorFirst:
                    {
                        return _ValidationDetls.OrderByDescending(v => v.Validation).ToList();
                    }

                case SortOrder.WarningFirst:
                    {
                        return _ValidationDetls.OrderBy(v => v.Validation).ToList();
                    }

                default:
                    {
                        return _ValidationDetls;
                    }
            }
        }

        /// <summary>
        /// The Sort argument is ignored; the value replaces the whole list.
        /// </summary>
        [SpecialName] public void set_SortedValidationDetls(SortOrder Sort, List<ValidationDetl> value) => _ValidationDetls = value;





        public void AddValidationDetl(Common.ValidationResults Validation, Common.ValidationActions Action)
        {
            ValidationDetl VD = new ValidationDetl();

            // Assigning through the property rather than the field applies the rise-only rule, so
            // a lower result does not lower the record's status.
            ValidationStatus = Validation;

            VD.Validation = Validation;
            VD.Action = Action;

            VD.MessageNo = 0;
            // Setting MsgParams to null means this entry's MsgParam indexer returns "" for any
            // index.
            VD.MsgParams = null;

            _ValidationDetls.Add(VD);
        }

        public void AddValidationDetl(Common.ValidationResults Validation, Common.ValidationActions Action, int QstnNo, ValidationDetl.ErrorField Field, int MessageNo, params string[] Params)
        {
            ValidationDetl VD = new ValidationDetl();

            ValidationStatus = Validation;

            VD.Validation = Validation;
            VD.Action = Action;

            VD.QstnNo = QstnNo;
            VD.Field = Field;

            VD.MessageNo = MessageNo;
            // Relies on the list created by the ValidationDetl constructor. Params is empty when
            // no extra arguments are passed, but an explicit null makes AddRange throw.
            VD.MsgParams.AddRange(Params);

            _ValidationDetls.Add(VD);
        }


        public virtual void ClearValidation()
        {
            // Writes the field directly because the setter could never lower the status back to
            // NotValidated.
            _ValidationStatus = Common.ValidationResults.NotValidated;
            _ValidationDetls.Clear();
        }

        public void Append(List<ValidationDetl> Source)
        {
            // ToList takes a snapshot of Source before the entries are added.
            _ValidationDetls.AddRange(Source.ToList());

            // Every distinct result in the whole list goes through the setter, which keeps the
            // largest, so the status ends at least as high as the highest result appended.
            foreach (var v in _ValidationDetls.Select(d => d.Validation).Distinct())
                ValidationStatus = v;
        }
    }
}
