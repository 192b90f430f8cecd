/*
 * Translates one string through an unofficial Google Translate client, cycling through a fixed
 * list of regional Google Translate hosts. The text is passed through
 * MainGlossary.SubstituteWithPatterns before each request, and the reply goes through
 * SubstituteWithText, which is told whether the target culture is right-to-left. Each call tries
 * up to ten hosts in turn and then pauses before returning.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GoogleTranslateFreeApi;
using Res.Core;

namespace Res.Translator.Translators;

public class GoogleTranslator : ITranslator
{
    private readonly Language _srcLng;
    private readonly Language _dstLng;
    private readonly string _dstLocale;
    private readonly string _srcLocale;
    private readonly Random _rnd;
    private readonly Translators _translators;

    private readonly System.Globalization.CultureInfo _targetCulture;

    public Glossary MainGlossary { get; set; } = null!;

    /// <summary>
    /// A null or empty srcLocale falls back to English; dstLocale must be a culture name
    /// CultureInfo.GetCultureInfo accepts, or construction throws.
    /// </summary>
    public GoogleTranslator(string? srcLocale, string dstLocale)
    {
        _dstLocale = dstLocale;
        _srcLocale = srcLocale!;
        _targetCulture = System.Globalization.CultureInfo.GetCultureInfo(_dstLocale);

        _srcLng = string.IsNullOrEmpty(srcLocale)
            ? Language.English
            : GoogleTranslateFreeApi.GoogleTranslator.GetLanguageByISO(srcLocale);
        _dstLng = GoogleTranslateFreeApi.GoogleTranslator.GetLanguageByISO(dstLocale);
        _translators = new Translators();
        _rnd = new Random();
    }

    public async Task<string> Translate(string text)
    {
        // A fresh glossary is built on every call, before the empty check, so patterns from
        // earlier texts never carry over.
        MainGlossary = new GlossaryBrackets();
        MainGlossary.DetectPatterns(text);
        
        if (string.IsNullOrEmpty(text)) return text;

        var result = "";
        var translated = false;
        // Each attempt waits at most 60 seconds; a slower or failed call is abandoned and the next
        // host is tried.
        int timeout = 60000;
        int attempts = 0;
        while (!translated)
        {
            attempts++;
            var t = _translators.Next.TranslateLiteAsync(MainGlossary.SubstituteWithPatterns(text), _srcLng, _dstLng);
            // Whichever of the request and the delay finishes first wins; a faulted or cancelled
            // request fails IsCompletedSuccessfully and counts as a failed attempt.
            if (await Task.WhenAny(t, Task.Delay(timeout)) == t && t.IsCompletedSuccessfully)
            {
                result = t.Result?.MergedTranslation;
                if(!string.IsNullOrEmpty(result)) translated = true;
                else Console.WriteLine();
            }

            // After ten attempts without a non-empty result the loop stops, and whatever result
            // holds is still passed on.
            if (attempts == 10) break;
        }

        // Random.Next(5000) returns 0 to 4999, so every non-empty call blocks its thread for 15 to
        // just under 20 seconds, even after a success.
        Thread.Sleep(15000 + _rnd.Next(5000));
        return MainGlossary.SubstituteWithText(result!, _targetCulture.TextInfo.IsRightToLeft);
    }

    /// <summary>
    /// Holds one client per host and hands them out round-robin through Next.
    /// </summary>
    private class Translators
    {
        private static readonly string[] Domains =
        {
            "com", "cn", "ru", "net", "ac", "ad", "ae", "af", "ag", "al", "am", "as", "at", "az", "ba", "be", "bf", "bg",
            "bi", "bj", "bs", "bt", "by", "ca", "cc", "cd", "cf"
        };

        private readonly GoogleTranslateFreeApi.GoogleTranslator[] _translators;
        private int _currentIndex;

        public Translators()
        {
            _translators = Domains.Select(d => new GoogleTranslateFreeApi.GoogleTranslator("translate.google." + d))
                .ToArray();
        }

        public GoogleTranslateFreeApi.GoogleTranslator Next
        {
            get
            {
                // With 27 hosts, the index wraps to 0 after host 26, so consecutive attempts keep
                // moving to new hosts.
                if (_currentIndex >= _translators.Length) _currentIndex = 0;
                return _translators[_currentIndex++];
            }
        }
    }

    public void Dispose()
    {
    }
}
