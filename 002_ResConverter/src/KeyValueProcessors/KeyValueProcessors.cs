using System.Collections.Generic;

namespace Res.Converter.KeyValueProcessors
{
    /// <summary>
    /// Composite that chains processors in constructor order. Each result is lazy and feeds the
    /// next, so no processor runs until the final sequence is enumerated.
    /// </summary>
    public class KeyValueProcessors : IKeyValueProcessor
    {
        #region Fields

        private readonly IKeyValueProcessor[] _processors;

        #endregion

        public KeyValueProcessors(params IKeyValueProcessor[] processors)
        {
            _processors = processors;
        }

        public IEnumerable<KeyValuePair<string, string>> EnumerateResourceValues(IEnumerable<KeyValuePair<string, string>> values)
        {
            // Table values use the same order as resource values, so later processors see keys and
            // text already changed by earlier ones.
            foreach (var processor in _processors)
                values = processor.EnumerateResourceValues(values);
            return values;
        }

        public IEnumerable<KeyValuePair<string, string>> EnumerateTableValues(IEnumerable<KeyValuePair<string, string>> values,
            IDictionary<string, string> sourceStrings)
        {
            foreach (var processor in _processors)
                values = processor.EnumerateTableValues(values, sourceStrings);
            return values;
        }
    }
}
