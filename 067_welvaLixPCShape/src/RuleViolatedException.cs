/*
 * Defines an application exception that carries a ShapeReturnCode along with its message and
 * optional inner exception. Constructors that take no code set GeneralFailure, and those that take
 * one store it as given. The settable ReturnCode lets code that catches the exception read or
 * change it.
 */
using System;

namespace welvaLix.PC.Shape
{
    public class RuleViolatedException : ApplicationException
    {
        private ShapeReturnCode iRetCode;
        public ShapeReturnCode ReturnCode
        {
            get { return iRetCode; }
            set { iRetCode = value; }
        }

        /// <summary>
        /// This overload assigns ReturnCode GeneralFailure rather than the enum's default value.
        /// </summary>
        public RuleViolatedException(string sMessage)
            : base(sMessage) { ReturnCode = ShapeReturnCode.GeneralFailure; }

        public RuleViolatedException()
        {
            ReturnCode = ShapeReturnCode.GeneralFailure;
        }

        public RuleViolatedException(string sMessage, Exception ex) : base(sMessage, ex)
        {
            ReturnCode = ShapeReturnCode.GeneralFailure;
        }

        /// <summary>
        /// Use this overload or the next one to report a specific code; the other constructors fix
        /// it at GeneralFailure.
        /// </summary>
        public RuleViolatedException(string sMessage, ShapeReturnCode iRetCode) : base(sMessage)
        {
            ReturnCode = iRetCode;
        }

        public RuleViolatedException(string sMessage, Exception ex, ShapeReturnCode iRetCode) : base(sMessage, ex)
        {
            ReturnCode = iRetCode;
        }
    }
}
