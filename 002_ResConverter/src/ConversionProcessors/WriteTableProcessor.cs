/*
 * Exports the main resource's source strings into a new spreadsheet for translation. Row 0 holds
 * the headers. Each following row holds a key, its source text after the key-value processors'
 * export changes, and one formula cell per destination locale that calls the Google Sheets
 * GOOGLETRANSLATE function on the source cell.
 */
using System;
using System.IO;
using System.Linq;

using Aspose.Cells;

using Res.Converter.KeyValueProcessors;
using Res.Core.ResourceProcessors;

namespace Res.Converter.ConversionProcessors
{
    public class WriteTableProcessor : IConversionProcessor
    {
        /// <summary>
        /// Runs once, before the first instance is created, to load the Aspose license from a file.
        /// </summary>
        static WriteTableProcessor()
        {
            var license = new License();
            license.SetLicense("Aspose.Total.Product.Family.lic");
        }

        public void Process(ConverterOptions options, IKeyValueProcessor keyValueProcessor)
        {
            if (!File.Exists(options.ResourceFile))
                throw new ArgumentException($"Resource file \"{options.ResourceFile}\" is not exists.");
            if (string.IsNullOrWhiteSpace(options.TableFile))
                throw new ArgumentNullException("options.TableFile");

            if (options.DestinationLocale == null || options.DestinationLocale.Count == 0)
                throw new ArgumentNullException("options.DestinationLocale");

            Workbook workbook = new Workbook();
            Worksheet worksheet = workbook.Worksheets[0];

            const string colKey = "Key";
            // Header cells are written in upper case, and ReadTableProcessor matches them
            // case-insensitively.
            worksheet.Cells[0, 0].PutValue(colKey, false);
            // The lower-case code feeds the formulas; without a source option it defaults to en.
            var sourceLocale = options.SourceLocale?.ToLower() ?? "en";
            worksheet.Cells[0, 1].PutValue(sourceLocale.ToUpper(), false);

            var destLocales = options.DestinationLocale.Select(l => l.ToLower()).ToArray();
            for (var i = 0; i < destLocales.Length; i++)
            {
                worksheet.Cells[0, i + 2].PutValue(destLocales[i].ToUpper(), false);
            }

            IResourceProcessor resourceProcessor = ResourceProcessors.Create(options.ResourceFile);
            var sourceStrings = resourceProcessor.ReadSourceStrings(options.ResourceFile);
            var values = keyValueProcessor.EnumerateResourceValues(sourceStrings);

            // Data rows start directly below the header row.
            var rowIndex = 1;
            foreach (var pair in values)
            {
                // Passing false stores the text as a string, so numeric-looking values stay text.
                worksheet.Cells[rowIndex, 0].PutValue(pair.Key, false);
                worksheet.Cells[rowIndex, 1].PutValue(pair.Value, false);

                for (var i = 0; i < destLocales.Length; i++)
                {
                    // Cell references are 1-based, so rowIndex 1 targets B2; for example,
                    // destination fr gives =GOOGLETRANSLATE(B2,"en","fr").
                    worksheet.Cells[rowIndex, i + 2].Formula =
                        $"=GOOGLETRANSLATE(B{rowIndex + 1},\"{sourceLocale}\",\"{destLocales[i]}\")";
                }

                rowIndex++;
            }

            workbook.Save(options.TableFile);
        }
    }
}
