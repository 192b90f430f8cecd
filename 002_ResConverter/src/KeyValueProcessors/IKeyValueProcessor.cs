/*
 * Describes a two-way transform of key-text pairs: resource values go out to the table on export,
 * and table values come back on import alongside the original source strings.
 */
using System.Collections.Generic;

namespace Res.Converter.KeyValueProcessors
{
    public interface IKeyValueProcessor
    {
        IEnumerable<KeyValuePair<string, string>> EnumerateResourceValues(IEnumerable<KeyValuePair<string, string>> values);

        IEnumerable<KeyValuePair<string, string>> EnumerateTableValues(IEnumerable<KeyValuePair<string, string>> values, IDictionary<string, string> sourceStrings);
    }
}
