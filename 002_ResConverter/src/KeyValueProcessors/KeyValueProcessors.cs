using System.Collections.Generic;
using System.Linq;

namespace Res.Converter.KeyValueProcessors
{
    /// <summary>
    /// Composite that chains processors in constructor order for resource values and in reverse
    /// order for table values. Each result is lazy and feeds the next; only the source strings
    /// each processor saw on export are built up front.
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
            // Later processors see keys and text already changed by earlier ones; table values undo
            // them in reverse order.
            foreach (var processor in _processors)
                values = processor.EnumerateResourceValues(values);
            return values;
        }

        public IEnumerable<KeyValuePair<string, string>> EnumerateTableValues(IEnumerable<KeyValuePair<string, string>> values,
            IDictionary<string, string> sourceStrings)
        {
            // Undone in reverse order, each processor given the source strings as it saw them on
            // export, so split parts are decoded on their own before they are joined.
            var seenStrings = new IDictionary<string, string>[_processors.Length];
            for (var i = 0; i < _processors.Length; i++)
                seenStrings[i] = i == 0
                    ? sourceStrings
                    : _processors[i - 1].EnumerateResourceValues(seenStrings[i - 1]).ToDictionary(pair => pair.Key, pair => pair.Value);
            for (var i = _processors.Length - 1; i >= 0; i--)
                values = _processors[i].EnumerateTableValues(values, seenStrings[i]);

            return values;
        }
    }
}
