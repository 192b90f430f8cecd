/*
 * Reads and writes RESX files through the ResXResourceReader and ResXResourceWriter types. Reading
 * yields id-to-text maps, and the writer passes each translation straight to a ResXResourceWriter
 * opened on the translation file. Disposing the writer disposes that underlying
 * ResXResourceWriter.
 */
using Curiosity.Resources;

namespace Res.Core.ResourceProcessors;

public class ResxResourceProcessor : IResourceProcessor
{
    public IDictionary<string, string> ReadSourceStrings(string sourceFile)
    {
        var source = new Dictionary<string, string>();
        using (var sourceResourceReader = new ResXResourceReader(sourceFile))
        {
            foreach (System.Collections.DictionaryEntry entry in sourceResourceReader)
            {
                var key = entry.Key.ToString();
                // Non-string resource values are turned into text with ToString.
                var stringSource = entry.Value?.ToString();
                
                // Entries with null or empty values are skipped, so they are never offered for
                // translation.
                if (!string.IsNullOrEmpty(stringSource))
                {
                    source.Add(key, stringSource);
                }
            }
            
            return source;
        }
    }
    
    public IDictionary<string, string> ReadExistingTranslations(string translationFile)
    {
        if (!File.Exists(translationFile))
            // a new translation file will be created 
            return new Dictionary<string, string>();

        var existingTranslations = new Dictionary<string, string>();
        using var targetReader = new ResXResourceReader(translationFile);
        foreach (System.Collections.DictionaryEntry entry in targetReader)
        {
            // Only null values are excluded here, so an existing empty translation is kept, unlike
            // in the source.
            if (entry.Value is not null)
            {
                existingTranslations.Add(entry.Key.ToString(), entry.Value.ToString());
            }
        }
        
        return existingTranslations;
    }
    
    public IResourceWriter CreateWriter(string translationFile, string sourceFile, string targetLocale) =>
        new Writer(translationFile);

    private class Writer : IResourceWriter
    {
        private readonly ResXResourceWriter _writer;

        public Writer(string translationFile)
        {
            _writer = new ResXResourceWriter(translationFile);
        }
        
        public void AddTranslation(string resourceId, string translation)
        {
            _writer.AddResource(resourceId, translation);
        }

        public void RemoveTranslation(string resourceId)
        {
        }

        public void Dispose()
        {
            // Disposing the ResX writer is the only step that finishes its output, so callers must
            // dispose this writer.
            _writer.Dispose();
        }
    }
}
