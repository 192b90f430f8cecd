/*
 * Checks each key-value processor in both directions: values going into the table and values
 * coming back from it, decoded against the source values.
 */
using Res.Converter.KeyValueProcessors;
using Xunit;

namespace Res.Tests;

public class KeyValueProcessorTests
{
    private static KeyValuePair<string, string> Pair(string key, string value) => new(key, value);

    [Fact]
    public void Placeholders_are_numbered_by_position_and_decoded_from_the_source_in_any_order()
    {
        // {1} comes first, so it becomes [0] and {0} becomes [1]; the test expects {10} to stay as
        // written. Going back, [1] maps to {0}, giving "{0} nach {1}", and Other, with no source,
        // keeps "[0]".
        const string text = "{1} before {0}, {10} stays";
        var processor = new NetStringParamProcessor();

        Assert.Equal([Pair("K", "[0] before [1], {10} stays")], processor.EnumerateResourceValues([Pair("K", text)]));
        Assert.Equal([Pair("K", "{0} nach {1}, {10} bleibt"), Pair("Other", "[0]")],
            processor.EnumerateTableValues([Pair("K", "[1] nach [0], {10} bleibt"), Pair("Other", "[0]")],
                new Dictionary<string, string> { ["K"] = text }));
    }

    [Fact]
    public void An_angular_interpolation_is_encoded_and_decoded_whole()
    {
        const string text = "Hi <x id=\"INTERPOLATION\" equiv-text=\"{{ name }}\" />!";
        var processor = new NgStringParamProcessor();

        Assert.Equal([Pair("K", "Hi [0]!")], processor.EnumerateResourceValues([Pair("K", text)]));
        Assert.Equal([Pair("K", text.Replace("Hi", "Hallo"))],
            processor.EnumerateTableValues([Pair("K", "Hallo [0]!")], new Dictionary<string, string> { ["K"] = text }));
    }

    [Fact]
    public void Video_values_split_only_in_pairs_and_rows_rejoin_only_their_own_object()
    {
        // Three items after the fields form no complete pair, so the value is kept whole.
        const string odd = "v\tt\td\ta;b;c";
        var processor = new YoutubeVideoKeyProcessor();

        Assert.Equal([Pair("Odd", odd)], processor.EnumerateResourceValues([Pair("Odd", odd)]));
        // Video|2|1 replaces only the y in Video's source, while Video|3|0 does not fit Video's
        // shape and passes through unchanged, listed before the rebuilt Video.
        Assert.Equal([Pair("Video|3|0", "stale"), Pair("Video", "v\tt\td\ta;x;b;Y")],
            processor.EnumerateTableValues([Pair("Video|2|1", "Y"), Pair("Video|3|0", "stale")],
                new Dictionary<string, string> { ["Video"] = "v\tt\td\ta;x;b;y" }));
    }

    [Fact]
    public void Only_a_bare_key_in_braces_is_a_reference()
    {
        var processor = new RefKeyProcessor();

        // Surrounding spaces still make a reference, so Ref is dropped; two keys or a space inside
        // the braces do not.
        Assert.Equal(["Two", "Spaced"], processor.EnumerateResourceValues(
            [Pair("Ref", " {Other.Key} "), Pair("Two", "{a} {b}"), Pair("Spaced", "{a b}")]).Select(pair => pair.Key));
    }
}
