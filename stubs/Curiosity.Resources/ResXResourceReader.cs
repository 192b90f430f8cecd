// Stand-in for the Curiosity.Resources package, which no registry here serves: reads the <data>
// entries of a .resx file with System.Xml. Only the members that Res.Core calls are here.
using System.Collections;
using System.Xml.Linq;

namespace Curiosity.Resources;

/// <summary>
/// Enumerates a .resx file's &lt;data&gt; elements as DictionaryEntry (name, string value); a
/// &lt;data&gt; without &lt;value&gt; gives a null value.
/// </summary>
public class ResXResourceReader : IEnumerable, IDisposable
{
    private readonly string _path;

    public ResXResourceReader(string path)
    {
        _path = path;
    }

    public IEnumerator GetEnumerator() =>
        XDocument.Load(_path).Root!.Elements("data")
            .Select(data => new DictionaryEntry((string)data.Attribute("name"), (string)data.Element("value")))
            .GetEnumerator();

    public void Dispose()
    {
    }
}
