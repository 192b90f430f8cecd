// Stand-in for Aspose.Cells, a paid library that no registry here serves: only the members that
// Res.Converter calls, handing the reading and writing of .xls and .xlsx files to NPOI.
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Aspose.Cells;

public class Workbook
{
    public Workbook()
    {
        Worksheets = [new Worksheet()];
    }

    /// <summary>
    /// Opens an .xls or .xlsx file, whichever its content is.
    /// </summary>
    public Workbook(string path)
    {
        using var stream = File.OpenRead(path);
        var workbook = WorkbookFactory.Create(stream);
        Worksheets = Enumerable.Range(0, workbook.NumberOfSheets)
            .Select(i => new Worksheet(workbook.GetSheetAt(i)))
            .ToList();
    }

    public IList<Worksheet> Worksheets { get; }

    /// <summary>
    /// Writes .xls for a file name ending in .xls, and .xlsx otherwise.
    /// </summary>
    public void Save(string path)
    {
        IWorkbook workbook = Path.GetExtension(path).Equals(".xls", StringComparison.OrdinalIgnoreCase)
            ? new HSSFWorkbook()
            : new XSSFWorkbook();
        foreach (var worksheet in Worksheets)
            worksheet.Cells.SaveTo(workbook.CreateSheet());

        using var stream = File.Create(path);
        workbook.Write(stream);
    }
}
