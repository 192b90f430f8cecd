// Stand-in for the GoogleTranslateFreeApi package, which no registry here serves: the answer of a
// translation call.
namespace GoogleTranslateFreeApi;

public class TranslationResult
{
    public TranslationResult(string mergedTranslation)
    {
        MergedTranslation = mergedTranslation;
    }

    public string MergedTranslation { get; }
}
