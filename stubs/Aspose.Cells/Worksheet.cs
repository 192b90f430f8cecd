// Stand-in for Aspose.Cells, a paid library that no registry here serves: one sheet's cells.
using NPOI.SS.UserModel;

namespace Aspose.Cells;

public class Worksheet
{
    internal Worksheet()
    {
        Cells = new Cells();
    }

    internal Worksheet(ISheet sheet)
    {
        Cells = new Cells(sheet);
    }

    public Cells Cells { get; }
}
