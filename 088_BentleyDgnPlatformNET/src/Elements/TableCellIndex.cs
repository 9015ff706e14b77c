/*
 * Holds a row and column pair that addresses a table cell. GetNative copies both values into a
 * native struct that the caller supplies, and returns that same pointer, so the caller owns the
 * native storage.
 */
using System;

using Bentley.GeometryNET;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET.Elements
    {
    public struct TableCellIndex
        {
        private UInt32 m_row;
        private UInt32 m_col;

        internal unsafe DgnPlatform.TableCellIndex * GetNative (DgnPlatform.TableCellIndex * a) {a->m_row = m_row; a->m_col = m_col; return a;}

        public TableCellIndex (UInt32 row, UInt32 col) {m_row = row; m_col = col;}
        public UInt32 Row { get { return m_row; } set { m_row = value; } }
        public UInt32 Column { get { return m_col; } set { m_col = value; } }
        }
    }
