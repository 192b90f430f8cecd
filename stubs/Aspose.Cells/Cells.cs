// Stand-in for Aspose.Cells, a paid library that no registry here serves: a sheet's cells by row and
// column, both counted from 0, copied from and to an NPOI sheet.
using NPOI.SS.UserModel;

namespace Aspose.Cells;

public class Cells
{
    private readonly Dictionary<(int row, int column), Cell> _cells = new();

    internal Cells()
    {
    }

    internal Cells(ISheet sheet)
    {
        foreach (IRow row in sheet)
        {
            foreach (var cell in row.Cells)
                this[cell.RowIndex, cell.ColumnIndex].Load(cell);
        }
    }

    /// <summary>
    /// Any cell; one that holds nothing has a null Value.
    /// </summary>
    public Cell this[int row, int column] =>
        _cells.TryGetValue((row, column), out var cell) ? cell : _cells[(row, column)] = new Cell();

    internal void SaveTo(ISheet sheet)
    {
        foreach (var ((rowIndex, columnIndex), cell) in _cells)
        {
            if (cell.IsEmpty)
                continue;

            var row = sheet.GetRow(rowIndex) ?? sheet.CreateRow(rowIndex);
            cell.SaveTo(row.CreateCell(columnIndex));
        }
    }
}
