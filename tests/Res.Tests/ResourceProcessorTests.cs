/*
 * Checks each resource format on its own: reading source strings, reading existing translations
 * and writing a language file through the writer. It also covers locale splitting and choosing a
 * processor by file extension. Every file is written to and read back from a temp folder.
 */
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Res.Core.Helpers;
using Res.Core.ResourceProcessors;
using Xunit;

namespace Res.Tests;

public class ResourceProcessorTests : TempFolderTest
{
    [Fact]
    public void Resx_reads_non_empty_sources_and_writes_exactly_the_translations_added()
    {
        // The empty value must not appear among the source strings.
        var source = WriteResx("strings.resx", ("Hello", "Hello"), ("Empty", ""));
        var translation = PathOf("strings.de.resx");
        var processor = ResourceProcessors.Create(source);

        Assert.Equal(new Dictionary<string, string> { ["Hello"] = "Hello" }, processor.ReadSourceStrings(source));
        // A translation file that does not exist yet reads as empty.
        Assert.Empty(processor.ReadExistingTranslations(translation));

        using (var writer = processor.CreateWriter(translation, source, "de"))
        {
            writer.AddTranslation("Hello", "Hallo");
            writer.AddTranslation("Empty", "");
            // An empty translation is written, but a null one leaves no entry.
            writer.AddTranslation("Null", null);
        }

        Assert.Equal(new Dictionary<string, string> { ["Hello"] = "Hallo", ["Empty"] = "" },
            processor.ReadExistingTranslations(translation));
    }

    [Fact]
    public void Xlf_keeps_inline_markup_and_writes_targets_right_after_their_sources()
    {
        XNamespace ns = "urn:oasis:names:tc:xliff:document:1.2";
        // The note after the source checks where the target is inserted.
        var source = Write("messages.xlf", $"""
            <xliff version="1.2" xmlns="{ns}"><file source-language="en"><body>
              <trans-unit id="greet"><source>Hi <x id="N" equiv-text="{"{{ n }}"}"/>!</source><note>n</note></trans-unit>
              <trans-unit id="save"><source>Save</source></trans-unit>
              <trans-unit id="drop"><source>Drop</source></trans-unit>
            </body></file></xliff>
            """);
        var translation = PathOf("messages.de.xlf");
        var processor = ResourceProcessors.Create(source);

        const string greet = "Hi <x id=\"N\" equiv-text=\"{{ n }}\" />!";
        Assert.Equal(greet, processor.ReadSourceStrings(source)["greet"]);

        using (var writer = processor.CreateWriter(translation, source, "de"))
        {
            // Keeping greet[2..] carries the inline x element into the translation.
            writer.AddTranslation("greet", "Hallo" + greet[2..]);
            // "save" keeps its unit with an empty target, yet the read-back lists only greet, so
            // an empty target does not count as a translation.
            writer.AddTranslation("save", "");
            // The removed unit disappears from the written file.
            writer.RemoveTranslation("drop");
        }

        var file = XDocument.Load(translation).Root!.Element(ns + "file")!;
        Assert.Equal("de", file.Attribute("target-language")!.Value);
        var units = file.Descendants(ns + "trans-unit").ToList();
        Assert.Equal(["greet", "save"], units.Select(u => u.Attribute("id")!.Value));
        // The target goes right after its source, ahead of the note.
        Assert.Equal(["source", "target", "note"], units[0].Elements().Select(e => e.Name.LocalName));
        Assert.NotNull(units[0].Element(ns + "target")!.Element(ns + "x"));
        Assert.Equal(["greet"], processor.ReadExistingTranslations(translation).Keys);
    }

    [Fact]
    public void Json_reads_nested_keys_and_writes_the_same_shape_back()
    {
        const string json = """{"a":{"b":[{"c":"x"},"y",["z"]]},"d":"w"}""";
        var source = Write("app.json", json);
        var translation = PathOf("app.de.json");
        var processor = ResourceProcessors.Create(source);

        var sources = processor.ReadSourceStrings(source);
        // Keys are paths: properties joined by dots and array positions in brackets, so "z" is
        // a.b[2][0].
        Assert.Equal(new Dictionary<string, string> { ["a.b[0].c"] = "x", ["a.b[1]"] = "y", ["a.b[2][0]"] = "z", ["d"] = "w" },
            sources);

        using (var writer = processor.CreateWriter(translation, source, "de"))
        {
            foreach (var (key, value) in sources)
                writer.AddTranslation(key, value);
        }

        // Writing every source back under its own key must rebuild the original shape exactly.
        Assert.True(JToken.DeepEquals(JObject.Parse(json), JObject.Parse(File.ReadAllText(translation))));
    }

    [Theory]
    [InlineData("zh-Hans=zh-CN", "zh-Hans", "zh-CN")]
    [InlineData("de", "de", "de")]
    public void A_locale_gives_its_translator_and_resource_parts(string locale, string translatorLocale, string resourceLocale)
    {
        // "zh-Hans=zh-CN" splits at "="; a locale without "=" serves as both parts.
        Assert.Equal(translatorLocale, locale.GetTranslatorLocale());
        Assert.Equal(resourceLocale, locale.GetResourceLocale());
    }

    [Fact]
    public void An_unknown_extension_is_not_supported()
    {
        Assert.Throws<NotSupportedException>(() => ResourceProcessors.Create("strings.txt"));
    }
}
