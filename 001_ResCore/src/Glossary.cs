using System.Text.RegularExpressions;

namespace Res.Core;

/// <summary>
/// Shields the terms that a regular expression finds from a translation service: each distinct term
/// becomes a numbered marker [0], [1], ... before translation and is put back afterwards.
/// </summary>
public abstract class Glossary
{
    private static readonly Regex MarkerRegex = new(@"\[(?<index>[0-9]+)\]");

    /// <summary>
    /// Right-to-left translations may return a marker mirrored, as ]0[.
    /// </summary>
    private static readonly Regex MarkerOrMirroredRegex = new(@"\[(?<index>[0-9]+)\]|\](?<index>[0-9]+)\[");

    private readonly Regex _regex;
    private readonly List<string> _terms = new();

    protected Glossary(string termExpr)
    {
        _regex = new Regex(termExpr);
    }

    public void DetectPatterns(string text)
    {
        if (string.IsNullOrEmpty(text))
            return;

        foreach (Match match in _regex.Matches(text))
        {
            if (!_terms.Contains(match.Value))
                _terms.Add(match.Value);
        }
    }

    /// <summary>
    /// Replaces each known term by its marker in one pass, so a term that itself looks like a
    /// marker is not replaced twice.
    /// </summary>
    public string SubstituteWithPatterns(string text) =>
        string.IsNullOrEmpty(text)
            ? text
            : _regex.Replace(text, match =>
            {
                var index = _terms.IndexOf(match.Value);
                return index < 0 ? match.Value : $"[{index}]";
            });

    /// <summary>
    /// Puts each term back in one pass; a marker with no term stays as it is.
    /// </summary>
    public string SubstituteWithText(string text, bool isRightToLeft)
    {
        if (string.IsNullOrEmpty(text))
            return text;

        var markerRegex = isRightToLeft ? MarkerOrMirroredRegex : MarkerRegex;
        return markerRegex.Replace(text, match =>
            int.TryParse(match.Groups["index"].Value, out var index) && index < _terms.Count
                ? _terms[index]
                : match.Value);
    }
}
