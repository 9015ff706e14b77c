using System;
using System.Reflection;

namespace Bentley.General.Excel
    {
    /// <summary>
    /// Base of the late-bound Excel wrappers: every property and method of the wrapped automation
    /// object is reached by name through IDispatch, so no Excel interop assembly is needed.
    /// </summary>
    public class ExcelBase
        {
        protected object m_excelObject;

        protected object GetProperty (string name, params object[] args)
            {
            return m_excelObject.GetType ().InvokeMember (name, BindingFlags.GetProperty, null, m_excelObject, args);
            }

        protected string GetStringProperty (string name, params object[] args)
            {
            object value = GetProperty (name, args);
            return value == null ? null : value.ToString ();
            }

        protected bool GetBoolProperty (string name, params object[] args)
            {
            object value = GetProperty (name, args);
            return value != null && Convert.ToBoolean (value);
            }

        protected int GetIntProperty (string name, params object[] args)
            {
            object value = GetProperty (name, args);
            return value == null ? 0 : Convert.ToInt32 (value);
            }

        protected void SetProperty (string name, object value)
            {
            m_excelObject.GetType ().InvokeMember (name, BindingFlags.SetProperty, null, m_excelObject, new object[] { value });
            }

        protected object InvokeMethod (string name, params object[] args)
            {
            return m_excelObject.GetType ().InvokeMember (name, BindingFlags.InvokeMethod, null, m_excelObject, args);
            }
        }

    /// <summary>
    /// One entry of a range's FormatConditions collection.
    /// </summary>
    public class ExcelFormatCondition : ExcelBase
        {
        internal ExcelFormatCondition (object excelCondition)
            {
            m_excelObject = excelCondition;
            }
        }
    }
