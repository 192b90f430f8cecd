/*
 * Runs the converter program's entry point in-process with command-line arguments, over .resx
 * files written to a temp folder, and checks the tables and language files it leaves behind. The
 * WriteTable test reads the table back with NPOI and flattens each row to pipe-joined text. The
 * ReadTable test builds an .xls file the same way a translated table would look, then checks the
 * rebuilt language file. Option errors are checked in a child process so that the printed help can
 * be read from its standard error.
 */
using System.Diagnostics;
using System.Reflection;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Res.Converter;
using Res.Core.ResourceProcessors;
using Xunit;

namespace Res.Tests;

public class ConverterTests : TempFolderTest
{
    /// <summary>
    /// A video value holds tab-separated fields, then a semicolon list; the expected table shows
    /// "First {0}" and "Second {1}" as rows Video|2|0 and Video|2|1, each renumbered from [0].
    /// </summary>
    private const string Video = "v1\tTitle\tdesc\tabc;First {0};def;Second {1}";

    /// <summary>
    /// Found through a type it defines; Run invokes its entry point, and its Location is what
    /// dotnet starts in the last test.
    /// </summary>
    private static readonly Assembly Converter = typeof(ConverterOptions).Assembly;

    [Fact]
    public void WriteTable_writes_a_row_per_exported_value_with_translation_formulas()
    {
        // The expected rows leave out Blank (only a space) and Ref (a bare {Hello} reference), and
        // turn {_USER_NAME_} into [0].
        var resource = WriteResx("strings.resx", ("Hello", "Hi {0}"), ("Blank", " "), ("Ref", "{Hello}"), ("Video", Video),
            ("Name", "Dear {_USER_NAME_}"));
        var table = PathOf("table.xlsx");

        Run(Converter, "-m", "WriteTable", "-r", resource, "-t", table, "-d", "de,fr");

        using var workbook = WorkbookFactory.Create(table);
        // NPOI gives a formula without its leading "=", so one is added to tell formula cells from
        // text cells.
        var rows = workbook.GetSheetAt(0).Cast<IRow>().Select(row => string.Join("|", row.Cells.Select(cell =>
            cell.CellType == CellType.Formula ? "=" + cell.CellFormula : cell.StringCellValue)));
        // The header is Key, EN, then each -d language in upper case. Each formula points at
        // column B of its own 1-based row, so Hello in row 2 reads B2.
        Assert.Equal([
            "Key|EN|DE|FR",
            "Hello|Hi [0]|=GOOGLETRANSLATE(B2,\"en\",\"de\")|=GOOGLETRANSLATE(B2,\"en\",\"fr\")",
            "Video|2|0|First [0]|=GOOGLETRANSLATE(B3,\"en\",\"de\")|=GOOGLETRANSLATE(B3,\"en\",\"fr\")",
            "Video|2|1|Second [0]|=GOOGLETRANSLATE(B4,\"en\",\"de\")|=GOOGLETRANSLATE(B4,\"en\",\"fr\")",
            "Name|Dear [0]|=GOOGLETRANSLATE(B5,\"en\",\"de\")|=GOOGLETRANSLATE(B5,\"en\",\"fr\")"
        ], rows);
    }

    [Fact]
    public void ReadTable_writes_the_named_language_files_rebuilt_from_the_source()
    {
        var resource = WriteResx("strings.resx", ("Hello", "Hi {0}"), ("Ref", "{Hello}"), ("Video", Video),
            ("Name", "Dear {_USER_NAME_}"));
        var table = PathOf("translated.xls");
        // The table has an FR column, but only de is requested below, so FR must be ignored.
        string[][] cells =
        [
            ["Key", "EN", "DE", "FR"],
            ["Hello", "Hi [0]", "Hallo [0]", "Salut [0]"],
            ["Video|2|0", "First [0]", "Erste [0]", "Premier [0]"],
            ["Video|2|1", "Second [0]", "Zweite [0]", "Seconde [0]"],
            ["Name", "Dear [0]", "Liebe [0]", "Cher [0]"]
        ];
        using (var workbook = new HSSFWorkbook())
        {
            var sheet = workbook.CreateSheet();
            for (var row = 0; row < cells.Length; row++)
            for (var column = 0; column < cells[row].Length; column++)
                (sheet.GetRow(row) ?? sheet.CreateRow(row)).CreateCell(column).SetCellValue(cells[row][column]);
            using var stream = File.Create(table);
            workbook.Write(stream);
        }

        Run(Converter, "-m", "ReadTable", "-r", resource, "-t", table, "-d", "de");

        Assert.False(File.Exists(PathOf("strings.FR.resx")));
        // Ref is absent from the table yet comes back from the source, and "Hallo [0]" gets its
        // {0} back from the source's placeholder.
        Assert.Equal(new Dictionary<string, string>
        {
            ["Hello"] = "Hallo {0}",
            ["Name"] = "Liebe {_USER_NAME_}",
            ["Ref"] = "{Hello}",
            ["Video"] = "v1\tTitle\tdesc\tabc;Erste {0};def;Zweite {1}"
        }, new ResxResourceProcessor().ReadExistingTranslations(PathOf("strings.DE.resx")));
        // Asking for a language that has no column in the table throws.
        Assert.Throws<ArgumentException>(() => Run(Converter, "-m", "ReadTable", "-r", resource, "-t", table, "-d", "es"));
    }

    [Fact]
    public void RemoveTranslation_deletes_the_named_language_files_and_skips_missing_ones()
    {
        var resource = WriteResx("strings.resx", ("Hello", "Hi"));
        var de = WriteResx("strings.de.resx", ("Hello", "Hallo"));
        var fr = WriteResx("strings.fr.resx", ("Hello", "Salut"));

        // es has no file, so this checks that a missing file is skipped rather than reported.
        Run(Converter, "-m", "RemoveTranslation", "-r", resource, "-d", "de,fr,es");

        Assert.False(File.Exists(de) || File.Exists(fr));
        Assert.True(File.Exists(resource));
    }

    /// <summary>
    /// A missing resource file ends in ArgumentException; a missing -t or -d option ends in
    /// ArgumentNullException.
    /// </summary>
    [Theory]
    [InlineData(typeof(ArgumentException), "WriteTable", "-r", "missing.resx", "-t", "table.xlsx", "-d", "de")]
    [InlineData(typeof(ArgumentNullException), "WriteTable", "-r", "strings.resx", "-d", "de")]
    [InlineData(typeof(ArgumentNullException), "ReadTable", "-r", "strings.resx")]
    [InlineData(typeof(ArgumentNullException), "WriteTable", "-r", "strings.resx", "-t", "table.xlsx")]
    [InlineData(typeof(ArgumentNullException), "RemoveTranslation", "-r", "strings.resx")]
    public void Missing_files_and_options_end_in_the_processors_exceptions(Type exception, string mode, params string[] args)
    {
        WriteResx("strings.resx", ("Hello", "Hi"));

        Assert.Throws(exception, () => Run(Converter,
            ["-m", mode, ..args.Select(arg => arg.Contains('.') ? PathOf(arg) : arg)]));
        // A failed run must not leave a half-written table behind.
        Assert.False(File.Exists(PathOf("table.xlsx")));
    }

    [Theory]
    [InlineData("Option 'm, mode' is defined with a bad format.", "-m", "Bogus")]
    [InlineData("Required option 'm, mode' is missing.")]
    public void A_bad_or_missing_mode_is_reported_with_the_help(string error, params string[] args)
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardError = true };
        start.ArgumentList.Add(Converter.Location);
        foreach (var arg in args.Append("-r").Append(WriteResx("strings.resx", ("Hello", "Hi"))))
            start.ArgumentList.Add(arg);

        // Standard error is read to the end before waiting, so a full pipe cannot stall the child.
        using var process = Process.Start(start)!;
        var output = process.StandardError.ReadToEnd();
        process.WaitForExit();

        Assert.Contains(error, output);
        Assert.Contains("-m, --mode", output);
    }
}
