/*
 * Sends texts through GoogleTranslator wrapped for video values, reference keys and a cache, and
 * checks what comes back for right-to-left targets, references, video captions and seeded or
 * repeated texts.
 */
using System.Diagnostics;
using Res.Translator.Translators;
using Xunit;

namespace Res.Tests;

/// <summary>
/// Each call that reaches GoogleTranslator waits 15 to 20 seconds by design.
/// </summary>
public class TranslatorTests
{
    /// <summary>
    /// A null seed gives an empty cache.
    /// </summary>
    private static ITranslator Wrapped(string targetLocale, Dictionary<string, string> seed = null) =>
        new GoogleTranslator("en", targetLocale).WithYoutubeVideo().WithRefKey().WithCached(seed);

    [Fact]
    public async Task Bracket_terms_come_back_unchanged_from_a_right_to_left_target()
    {
        using var translator = Wrapped("ar");

        // The bracket terms come back as written even for Arabic, a right-to-left target.
        Assert.Equal("ar: [1] then {0}", await translator.Translate("[1] then {0}"));
    }

    [Fact]
    public async Task A_bare_reference_key_is_not_translated()
    {
        using var translator = Wrapped("de");

        Assert.Equal("{Key}", await translator.Translate("{Key}"));
        Assert.Equal("de: {a} {b}", await translator.Translate("{a} {b}"));
    }

    [Fact]
    public async Task Only_the_captions_of_a_video_value_are_translated()
    {
        using var translator = Wrapped("de");

        // Only the caption after "abc;" is translated; the leading fields stay as they are.
        Assert.Equal("v1\tTitle\tdesc\tabc;de: Caption", await translator.Translate("v1\tTitle\tdesc\tabc;Caption"));
    }

    [Fact]
    public async Task A_seeded_or_repeated_text_is_not_translated_again()
    {
        using var translator = Wrapped("de", new Dictionary<string, string> { ["Save"] = "Speichern" });

        Assert.Equal("Speichern", await translator.Translate("Save"));
        Assert.Equal("de: Hello", await translator.Translate("Hello"));
        var watch = Stopwatch.StartNew();
        Assert.Equal("de: Hello", await translator.Translate("Hello"));
        // A real call waits at least 15 seconds, so finishing in under 10 shows that the repeat
        // came from the cache.
        Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10));
    }
}
