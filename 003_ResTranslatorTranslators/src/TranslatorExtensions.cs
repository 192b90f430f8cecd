/*
 * Wraps a translator in a decorator and returns the wrapper, so calls chain:
 * t.WithCached().WithRefKey() runs the ref-key check first.
 */
namespace Res.Translator.Translators;
using System.Collections.Generic;

public static class TranslatorExtensions
{
    public static ITranslator WithRefKey(this ITranslator translator)
    {
        return new RefKeyTranslator(translator);
    }

    public static ITranslator WithYoutubeVideo(this ITranslator translator)
    {
        return new YoutubeVideoTranslator(translator);
    }
    
    /// <summary>
    /// existingTranslations may be null and is handed to CachedTranslator as given.
    /// </summary>
    public static ITranslator WithCached(this ITranslator translator, Dictionary<string, string>? existingTranslations = null)
    {
        return new CachedTranslator(translator, existingTranslations);
    }
}
