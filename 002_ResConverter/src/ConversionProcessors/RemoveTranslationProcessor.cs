/*
 * Deletes the translation resource file for each destination locale, building each name from the
 * main resource path the same way ReadTableProcessor does. The main file must exist, and at least
 * one locale is required.
 */
using System;
using System.IO;

using Res.Converter.KeyValueProcessors;
using Res.Core.Helpers;

namespace Res.Converter.ConversionProcessors
{
    public class RemoveTranslationProcessor : IConversionProcessor
    {
        public void Process(ConverterOptions options, IKeyValueProcessor keyValueProcessor)
        {
            if (!File.Exists(options.ResourceFile))
                throw new ArgumentException($"Resource file \"{options.ResourceFile}\" is not exists.");
            if (options.DestinationLocale == null || options.DestinationLocale.Count == 0)
                throw new ArgumentNullException("options.DestinationLocale");

            foreach (var langId in options.DestinationLocale)
            {
                var translationFile = Path.ChangeExtension(options.ResourceFile, string.Empty) +
                                      LanguageHelper.GetResourceLocale(langId) + Path.GetExtension(options.ResourceFile);

                // Missing translation files are skipped, so repeating the run or naming an absent
                // locale does nothing.
                if (File.Exists(translationFile))
                    File.Delete(translationFile);
            }
        }
    }
}
