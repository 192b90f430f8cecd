/*
 * Describes what each resource format supplies: reading source strings and existing translations
 * as id-to-text maps, and a disposable writer that takes translations by resource id.
 */
namespace Res.Core.ResourceProcessors;

public interface IResourceProcessor
{
    IDictionary<string, string> ReadSourceStrings(string sourceFile);

    IDictionary<string, string> ReadExistingTranslations(string translationFile);

    IResourceWriter CreateWriter(string translationFile, string sourceFile, string targetLocale);
}

public interface IResourceWriter : IDisposable
{
    void AddTranslation(string resourceId, string translation);
    
    void RemoveTranslation(string resourceId);
}
