// Stand-in for the Curiosity.Resources package, which no registry here serves: writes a .resx file
// with System.Xml. Only the members that Res.Core calls are here.
using System.Xml.Linq;

namespace Curiosity.Resources;

/// <summary>
/// Collects string resources and writes them, with the usual resheader entries, when disposed. A
/// null value is written as a &lt;data&gt; without &lt;value&gt;.
/// </summary>
public class ResXResourceWriter : IDisposable
{
    private static readonly XNamespace Xml = XNamespace.Xml;

    private readonly string _path;
    private readonly XElement _root;

    public ResXResourceWriter(string path)
    {
        _path = path;
        _root = new XElement("root",
            Header("resmimetype", "text/microsoft-resx"),
            Header("version", "2.0"),
            Header("reader", "System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"),
            Header("writer", "System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
    }

    public void AddResource(string name, string value)
    {
        _root.Add(new XElement("data", new XAttribute("name", name), new XAttribute(Xml + "space", "preserve"),
            value is null ? null : new XElement("value", value)));
    }

    public void Dispose()
    {
        new XDocument(new XDeclaration("1.0", "utf-8", null), _root).Save(_path);
    }

    private static XElement Header(string name, string value) =>
        new("resheader", new XAttribute("name", name), new XElement("value", value));
}
