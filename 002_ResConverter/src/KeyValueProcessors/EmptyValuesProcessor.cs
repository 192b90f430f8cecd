/*
 * On export, drops entries whose text is null, empty or whitespace; on import, passes table values
 * through unchanged.
 */
using System.Collections.Generic;
using System.Linq;

namespace Res.Converter.KeyValueProcessors
{
    public class EmptyValuesProcessor : IKeyValueProcessor
    {
        public IEnumerable<KeyValuePair<string, string>> EnumerateResourceValues(IEnumerable<KeyValuePair<string, string>> values) =>
            values.Where(pair => !string.IsNullOrWhiteSpace(pair.Value));

        /// <summary>
        /// Dropped keys never reach the table, so there is nothing to restore here.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> EnumerateTableValues(IEnumerable<KeyValuePair<string, string>> values,
            IDictionary<string, string> sourceStrings) => values;
    }
}
