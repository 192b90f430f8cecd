using System.Collections.Generic;
using System.Threading.Tasks;

namespace Res.Translator.Translators;

/// <summary>
/// Answers a text already translated, or given in existingTranslations (source text -> translation),
/// from its dictionary; any other text goes to the inner translator and its result is kept.
/// </summary>
public class CachedTranslator : BaseTranslatorWrapper
{
    private readonly Dictionary<string, string> _translations;

    public CachedTranslator(ITranslator innerTranslator, Dictionary<string, string>? existingTranslations)
        : base(innerTranslator)
    {
        _translations = existingTranslations is null
            ? new Dictionary<string, string>()
            : new Dictionary<string, string>(existingTranslations);
    }

    public override async Task<string> Translate(string text)
    {
        if (string.IsNullOrEmpty(text))
            return text;

        if (!_translations.TryGetValue(text, out var translation))
        {
            translation = await base.Translate(text);
            _translations[text] = translation;
        }

        return translation;
    }
}
