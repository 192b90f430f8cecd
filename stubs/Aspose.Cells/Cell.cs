// Stand-in for Aspose.Cells, a paid library that no registry here serves: one cell's value or
// formula.
using System.Globalization;
using NPOI.SS.UserModel;

namespace Aspose.Cells;

public class Cell
{
    /// <summary>
    /// The string, number or bool that the cell holds; a formula cell read from a file gives its
    /// cached result.
    /// </summary>
    public object Value { get; private set; }

    /// <summary>
    /// A formula such as =GOOGLETRANSLATE(B2,"en","de"), stored as a formula that the spreadsheet
    /// computes when it opens the file.
    /// </summary>
    public string Formula { get; set; }

    internal bool IsEmpty => Value is null && Formula is null;

    /// <summary>
    /// With isConverted, a string that reads as a number is stored as that number.
    /// </summary>
    public void PutValue(string stringValue, bool isConverted)
    {
        Value = isConverted && double.TryParse(stringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)
            ? number
            : stringValue;
    }

    internal void Load(ICell cell)
    {
        Value = Read(cell, cell.CellType);
    }

    internal void SaveTo(ICell cell)
    {
        if (Formula is not null)
        {
            cell.SetCellFormula(Formula.TrimStart('='));
            return;
        }

        switch (Value)
        {
            case double number:
                cell.SetCellValue(number);
                break;
            case bool flag:
                cell.SetCellValue(flag);
                break;
            default:
                cell.SetCellValue(Value.ToString());
                break;
        }
    }

    private static object Read(ICell cell, CellType type) => type switch
    {
        CellType.String => cell.StringCellValue,
        CellType.Numeric => cell.NumericCellValue,
        CellType.Boolean => cell.BooleanCellValue,
        CellType.Formula => Read(cell, cell.CachedFormulaResultType),
        _ => null
    };
}
