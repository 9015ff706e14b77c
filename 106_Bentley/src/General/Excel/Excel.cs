/*
 * Defines enums of fixed integer codes for workbook file formats, cell alignment and
 * conditional-format rules, with explicit values so that casting a member to int yields that exact
 * code.
 */
namespace Bentley.General.Excel {
    
    
    public enum FileFormats {
        
        ExcelWorkbook = 51,
        
        ExcelMacroEnabledWorkbook = 52,
        
        ExcelBinaryWorkbook = 50,
        
        Excel2003Workbook = 56,
        
        CSV = 6,
        /// <summary>
        /// These aliases reuse the values above, so Enum.ToString on a shared value may give either
        /// name.
        /// </summary>
        xlWorkbookDefault = ExcelWorkbook, xlExcel8 = Excel2003Workbook, xlExcel12 = ExcelBinaryWorkbook, xlWorkbookMacroEnabled = ExcelMacroEnabledWorkbook,
    }
    
    public enum HorizontalAlignment {
        
        Left = -4131,
        
        Center = -4108,
        
        Right = -4152,
    }
    
    public enum VerticalAlignment {
        
        Top = -4160,
        
        Middle = -4108,
        
        Bottom = -4107,
    }
    
    public enum FormatConditionOperator {
        
        Between = 1,
        
        /// <summary>
        /// Implicit values continue from Between, so NotBetween is 2 and LessEqual ends at 8.
        /// </summary>
        NotBetween,
        
        Equal,
        
        NotEqual,
        
        Greater,
        
        Less,
        
        GreaterEqual,
        
        LessEqual,
    }
    
    public enum FormatConditionType {
        
        CellValue = 1,
        
        Expression,
        
        ColorScale,
        
        Databar,
        
        Top10,
        
        IconSet,
        
        UniqueValues = 8,
        
        /// <summary>
        /// Counting resumes after UniqueValues, giving TextString 9 through NoBlanksCondition 13,
        /// with 7, 14 and 15 unused.
        /// </summary>
        TextString,
        
        BlanksCondition,
        
        TimePeriod,
        
        AboveAverageCondition,
        
        NoBlanksCondition,
        
        ErrorsCondition = 16,
        
        NoErrorsCondition = 17,
    }
}
