/*
 * Handles XLIFF files as XML documents, taking source text from each unit's source element and
 * translations from its target. The writer loads the source file, sets the target language, fills
 * or removes targets as translations are added or removed, and on Dispose saves the whole document
 * to the translation file. Units that are never touched therefore keep their source and stay in
 * the output. XlfResources takes the root's first child as the file element, its first child as
 * the body, and every child of the body as a unit.
 */
using System.Xml;

namespace Res.Core.ResourceProcessors;

public class XlfResourceProcessor : IResourceProcessor
{
    public IDictionary<string, string> ReadSourceStrings(string sourceFile)
    {
        var resources = new XlfResources();
        resources.Load(sourceFile);

        // ToDictionary throws if two units share an id.
        return resources.AllTranslations.ToDictionary(
            unit => unit.Id,
            unit => unit.Source);
    }
    
    public IDictionary<string, string> ReadExistingTranslations(string translationFile)
    {
        if (!File.Exists(translationFile))
            // a new translation file will be created 
            return new Dictionary<string, string>();
        
        var resources = new XlfResources();
        resources.Load(translationFile);

        // Units with a missing or empty target count as untranslated.
        return resources.AllTranslations.Where(unit => !string.IsNullOrEmpty(unit.Target)).ToDictionary(
            unit => unit.Id,
            unit => unit.Target);
    }

    public IResourceWriter CreateWriter(string translationFile, string sourceFile, string targetLocale) =>
        new Writer(translationFile, sourceFile, targetLocale);

    private class Writer : IResourceWriter
    {
        private readonly string _translationFile;
        private readonly XlfResources _resources;

        public Writer(string translationFile, string sourceFile, string targetLocale)
        {
            _translationFile = translationFile;
            _resources = new XlfResources();
            _resources.Load(sourceFile);
            _resources.SetTargetLocale(targetLocale);
        }

        public void AddTranslation(string resourceId, string translation)
        {
            // First throws when the id is not present in the source document, and each call walks
            // all units again.
            var translationUnit = _resources.AllTranslations.First(u => u.Id == resourceId);
            translationUnit.Target = translation;
        }
        
        public void RemoveTranslation(string resourceId)
        {
            var translationUnit = _resources.AllTranslations.FirstOrDefault(u => u.Id == resourceId);
            // An unknown id is ignored.
            translationUnit?.Remove();
        }

        public void Dispose()
        {
            _resources.Save(_translationFile);
        }
    }

    private class XlfResources
    {
        private readonly XmlDocument _doc = new();
        /// <summary>
        /// Units are produced lazily from the live document, so removals and target changes show up
        /// on the next enumeration.
        /// </summary>
        public IEnumerable<XlfTranslationUnit> AllTranslations
        {
            get
            {
                var xliff = _doc.DocumentElement;
                // The casts assume these first children, and every child of the body, are
                // elements; any other node kind makes them throw.
                var file = (XmlElement)xliff!.FirstChild;
                var body = (XmlElement)file!.FirstChild;
                foreach (XmlElement transUnitNode in body!)
                {
                    yield return new XlfTranslationUnit(transUnitNode);
                }
            }
        }

        public void Load(string filePath) => _doc.Load(filePath);
        public void Save(string filePath) => _doc.Save(filePath);

        public void SetTargetLocale(string locale)
        {
            var xliff = _doc.DocumentElement;
            var file = (XmlElement)xliff!.FirstChild;
            file!.SetAttribute("target-language", locale);
        }
    }

    private class XlfTranslationUnit
    {
        private readonly XmlElement _element;

        public XlfTranslationUnit(XmlElement element)
        {
            _element = element;
        }

        public string Id => _element.GetAttribute("id");
        /// <summary>
        /// InnerXml keeps inline markup, but serializing child elements on their own repeats the
        /// document's default namespace declaration, so that attribute text is removed: "Click
        /// &lt;g id=\"1\"&gt;here&lt;/g&gt;" comes back without the xmlns.
        /// </summary>
        public string Source => SourceNode.InnerXml.Replace($" xmlns=\"{_element.NamespaceURI}\"", string.Empty);

        public string Target
        {
            get
            {
                // GetElementsByTagName searches all descendants by name and only the first match
                // is read.
                var targetNodes = _element.GetElementsByTagName("target");
                if (targetNodes.Count == 0)
                    return null;

                return (targetNodes[0] as XmlElement)?.InnerXml;
            }
            set
            {
                var targetNodes = _element.GetElementsByTagName("target");
                if (targetNodes.Count > 0)
                {
                    // The node list is live, so it is copied first; removing while iterating it
                    // directly would skip nodes.
                    foreach (XmlNode targetNode in targetNodes.Cast<XmlNode>().ToList())
                    {
                        _element.RemoveChild(targetNode);
                    }
                }

                // Setting null only removes existing targets, which is how a unit ends up
                // untranslated.
                if (value is not null)
                {
                    var targetElement = _element.OwnerDocument!.CreateElement("target", _element.NamespaceURI);
                    // The new target is placed right after source, where the XLIFF schema expects
                    // it, before its content is parsed, so inline elements take the document's
                    // namespace.
                    _element.InsertAfter(targetElement, SourceNode);
                    targetElement.InnerXml = value;
                }
            }
        }
        
        public void Remove()
        {
            // A unit already detached from the document has no parent, and nothing is done.
            _element.ParentNode?.RemoveChild(_element);
        }

        /// <summary>
        /// Takes the first source element anywhere under the unit.
        /// </summary>
        private XmlElement SourceNode => (XmlElement) _element.GetElementsByTagName("source")[0];
    }
}
