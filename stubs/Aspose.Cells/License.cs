// Stand-in for Aspose.Cells' licensing, a paid library that no registry here serves. It refuses
// every licence: SetLicense grants nothing and throws nothing, and the workbook works unlicensed.
namespace Aspose.Cells;

public class License
{
    public void SetLicense(string licenseName)
    {
    }
}
