using System.Reflection;
using System.Xml.Linq;
using Res.Core.ResourceProcessors;
using Xunit;

namespace Res.Tests;

/// <summary>
/// The example end to end; each string that reaches GoogleTranslator waits 15 to 20 seconds.
/// </summary>
public class ExampleTests : TempFolderTest
{
    /// <summary>
    /// Loaded by name, so the example's assembly must sit beside the tests.
    /// </summary>
    private static readonly Assembly Example = Assembly.Load("Res.Translator.Example");

    [Fact]
    public void The_example_translates_a_resx_file()
    {
        var source = WriteResx("strings.resx", ("Hello", "Hello {0}"), ("Ref", "{Hello}"));

        Run(Example, source, "en", "de");

        // Only "Hello {0}" is translated; the bare reference {Hello} is copied unchanged.
        Assert.Equal(new Dictionary<string, string> { ["Hello"] = "de: Hello {0}", ["Ref"] = "{Hello}" },
            new ResxResourceProcessor().ReadExistingTranslations(PathOf("strings.de.resx")));
    }

    [Fact]
    public void The_example_translates_an_xlf_file_reusing_its_existing_translations()
    {
        const string xliff = "<xliff version=\"1.2\" xmlns=\"urn:oasis:names:tc:xliff:document:1.2\"><file><body>";
        var source = Write("messages.xlf", xliff + """
            <trans-unit id="greet"><source>Hello <x id="N" equiv-text="{{ n }}"/></source></trans-unit>
            <trans-unit id="save"><source>Save</source></trans-unit>
            <trans-unit id="blank"><source></source></trans-unit>
            </body></file></xliff>
            """);
        // An existing language file whose "save" target must be reused instead of translated
        // again.
        var translation = Write("messages.zh-CN.xlf", xliff + """
            <trans-unit id="save"><source>Save</source><target>保存</target></trans-unit></body></file></xliff>
            """);

        // The part before "=" is sent to the translator and the part after it names the file, so
        // the file is messages.zh-CN.xlf while target-language reads zh-Hans.
        Run(Example, source, "en", "zh-Hans=zh-CN");

        var file = XDocument.Load(translation).Root!.Elements().Single();
        Assert.Equal("zh-Hans", file.Attribute("target-language")!.Value);
        // The blank unit gets no entry, "save" keeps 保存, and the inline x element survives with
        // its namespace written out.
        Assert.Equal(["greet", "save"], file.Descendants().Where(e => e.Name.LocalName == "trans-unit")
            .Select(unit => unit.Attribute("id")!.Value));
        Assert.Equal(new Dictionary<string, string>
        {
            ["greet"] = "zh-Hans: Hello <x id=\"N\" equiv-text=\"{{ n }}\" xmlns=\"urn:oasis:names:tc:xliff:document:1.2\" />",
            ["save"] = "保存"
        }, new XlfResourceProcessor().ReadExistingTranslations(translation));
    }
}
