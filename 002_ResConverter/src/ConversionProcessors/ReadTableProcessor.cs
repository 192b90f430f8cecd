/*
 * Imports translations from the first worksheet of a table file into one resource file per
 * language column. Header cells from column 2 onward name the languages, and the destination
 * locales can narrow that set. Each language's rows are read lazily and passed through the
 * key-value processor, which uses the main resource's source strings to restore what the export
 * changed. The results are then written to a freshly created resource file. Column 0 holds keys
 * and data starts at row 1, matching the layout that WriteTableProcessor produces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Aspose.Cells;

using Res.Converter.KeyValueProcessors;
using Res.Core.Helpers;
using Res.Core.ResourceProcessors;

namespace Res.Converter.ConversionProcessors
{
    public class ReadTableProcessor : IConversionProcessor
    {
        public void Process(ConverterOptions options, IKeyValueProcessor keyValueProcessor)
        {
            if (!File.Exists(options.ResourceFile))
                throw new ArgumentException($"Resource file \"{options.ResourceFile}\" is not exists.");
            if (string.IsNullOrWhiteSpace(options.TableFile))
                throw new ArgumentNullException("options.TableFile");
            if (!File.Exists(options.TableFile))
                throw new ArgumentException($"Table file \"{options.TableFile}\" is not exists.");

            // Only the first worksheet is read; any other sheets are ignored.
            Worksheet worksheet = new Workbook(options.TableFile).Worksheets[0];
            var columnIndexes = ReadLanguageColumnIndexes(worksheet);
            columnIndexes = FilterLanguageColumnIndexes(columnIndexes, options);

            IResourceProcessor resourceProcessor = ResourceProcessors.Create(options.ResourceFile);
            var sourceStrings = resourceProcessor.ReadSourceStrings(options.ResourceFile);

            foreach (var pair in columnIndexes)
            {
                // The name keeps the main file's path up to and including its last period, then
                // appends the resource locale and the original extension.
                var languageResourceFile = Path.ChangeExtension(options.ResourceFile, string.Empty) +
                                           LanguageHelper.GetResourceLocale(pair.Key) + Path.GetExtension(options.ResourceFile);
                // Any existing translation file is deleted, so each run replaces it wholly rather
                // than merging with old entries.
                if (File.Exists(languageResourceFile)) File.Delete(languageResourceFile);

                using (var resourceWriter = resourceProcessor.CreateWriter(languageResourceFile, options.ResourceFile,
                           LanguageHelper.GetTranslatorLocale(pair.Key)))
                {
                    var values = ReadTranslations(worksheet, pair.Value);
                    // Translations are produced lazily, so worksheet cells are read while the
                    // writer consumes them.
                    var translations = keyValueProcessor.EnumerateTableValues(values, sourceStrings);
                    foreach (var translation in translations)
                    {
                        resourceWriter.AddTranslation(translation.Key, translation.Value);
                    }
                }
            }
        }

        private IDictionary<string, int> ReadLanguageColumnIndexes(Worksheet worksheet)
        {
            var result = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);
            // Columns 0 and 1 hold the key and the source text, so language columns start at 2.
            var columnIndex = 2;
            while (true)
            {
                var cell = worksheet.Cells[0, columnIndex];
                var langId = cell.Value?.ToString();
                // The first blank header cell ends the scan, so columns after a gap are never
                // read.
                if (string.IsNullOrWhiteSpace(langId)) break;

                // Stores the current index and then advances it; a repeated header, compared
                // case-insensitively, replaces the earlier column.
                result[langId] = columnIndex++;
            }

            return result;
        }

        private IDictionary<string, int> FilterLanguageColumnIndexes(IDictionary<string, int> indexes, ConverterOptions options)
        {
            // With no destination locales, every language column is kept.
            if (options.DestinationLocale == null || !options.DestinationLocale.Any()) return indexes;

            var destLocales = new HashSet<string>(options.DestinationLocale, StringComparer.InvariantCultureIgnoreCase);
            // Fails only when none of the requested locales match; when at least one matches,
            // requested locales missing from the table are skipped without error.
            if (indexes.Keys.All(langId => !destLocales.Contains(langId)))
                throw new ArgumentException($"The specified table does not contain the specified locales");

            return indexes.Where(pair => destLocales.Contains(pair.Key)).ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        private IEnumerable<KeyValuePair<string, string>> ReadTranslations(Worksheet worksheet, int langColumnIndex)
        {
            // Row 0 is the header. Reading stops at the first row whose key cell is blank, and an
            // empty translation cell yields null.
            var rowIndex = 1;
            while (true)
            {
                var cell = worksheet.Cells[rowIndex, 0];
                var key = cell.Value?.ToString();
                if (string.IsNullOrWhiteSpace(key)) yield break;

                var translation = worksheet.Cells[rowIndex, langColumnIndex].Value?.ToString();
                yield return new KeyValuePair<string, string>(key, translation);
                rowIndex++;
            }
        }
    }
}
