// Stand-in for the GoogleTranslateFreeApi package, which no registry here serves and whose service is
// on the internet. Machine translation is not rebuilt: TranslateLiteAsync answers with a
// pseudo-translation, the target code before the text ("de: Hello [0]"), and calls no network.
namespace GoogleTranslateFreeApi;

public class GoogleTranslator
{
    /// <summary>
    /// The host is never contacted.
    /// </summary>
    public GoogleTranslator(string host)
    {
    }

    public static Language GetLanguageByISO(string iso) => new(iso);

    /// <summary>
    /// Leaves the text, [n] markers included, as it is behind the target code.
    /// </summary>
    public Task<TranslationResult> TranslateLiteAsync(string text, Language from, Language to) =>
        Task.FromResult(new TranslationResult($"{to.ISO639}: {text}"));
}
