using Res.Core.Helpers;
using Res.Core.ResourceProcessors;
using Res.Translator.Translators;

// Translates a resource file into one language and writes the language file beside it.
// Arguments: <resource file> <source locale> <target locale>; the target may be
// "translator=resource", such as "zh-Hans=zh-CN".
var (sourceFile, sourceLocale, targetLocale) = (args[0], args[1], args[2]);
var translationFile = Path.ChangeExtension(sourceFile, string.Empty) + targetLocale.GetResourceLocale() +
                      Path.GetExtension(sourceFile);

var resourceProcessor = ResourceProcessors.Create(sourceFile);
var sourceStrings = resourceProcessor.ReadSourceStrings(sourceFile);

// The existing translations keyed by their source text, so that they are not translated again.
var seed = new Dictionary<string, string>();
foreach (var (id, translation) in resourceProcessor.ReadExistingTranslations(translationFile))
{
    if (sourceStrings.TryGetValue(id, out var source) && source is not null)
        seed[source] = translation;
}

using var translator = new GoogleTranslator(sourceLocale, targetLocale.GetTranslatorLocale())
    .WithYoutubeVideo().WithRefKey().WithCached(seed);
using (var writer = resourceProcessor.CreateWriter(translationFile, sourceFile, targetLocale.GetTranslatorLocale()))
{
    foreach (var (id, source) in sourceStrings)
    {
        var translation = await translator.Translate(source);
        if (string.IsNullOrEmpty(translation))
            writer.RemoveTranslation(id);
        else
            writer.AddTranslation(id, translation);
    }
}

Console.WriteLine(translationFile);
