/*
 * Defines the command-line options, which the CommandLine parser binds from short and long flags.
 * Mode and ResourceFile are required; which of the other options matter depends on the chosen
 * mode's processor.
 */
using System.Collections.Generic;

using CommandLine;

namespace Res.Converter
{
    public class ConverterOptions
    {
        [Option('m', "mode", Required = true, HelpText = "Conversion mode (WriteTable, ReadTable, RemoveTranslation).")]
        public ConversionModes Mode { get; set; }

        [Option('r', "resource", Required = true,
            HelpText = "Path to main resource (RESX, XLF) file.")]
        public string ResourceFile { get; set; }

        [Option('t', "table", Required = false, HelpText = "Path to table (XLS, XLSX) file.")]
        public string TableFile { get; set; }

        [Option('s', "source-language", Required = false,
            HelpText = "Optional. Source language code (ISO 639-1). Default value is 'en'")]
        public string SourceLocale { get; set; }

        /// <summary>
        /// Values are split on commas, so -d fr,de gives two entries; WriteTable and
        /// RemoveTranslation require at least one.
        /// </summary>
        [Option('d', "destination-language", Required = false, Separator = ',',
            HelpText = "Comma separated translation language codes (ISO 639-1).")]
        public IList<string> DestinationLocale { get; set; }
    }
}
