/*
 * On export, keeps values that are only a brace-wrapped reference out of the table. On import,
 * appends those source entries unchanged, so the resource files still contain them.
 */
using System.Collections.Generic;
using System.Linq;

namespace Res.Converter.KeyValueProcessors
{
    public class RefKeyProcessor : IKeyValueProcessor
    {
        public IEnumerable<KeyValuePair<string, string>> EnumerateResourceValues(IEnumerable<KeyValuePair<string, string>> values) =>
            values.Where(pair => !HasRefKey(pair.Value));

        public IEnumerable<KeyValuePair<string, string>> EnumerateTableValues(IEnumerable<KeyValuePair<string, string>> values,
            IDictionary<string, string> sourceStrings)
        {
            var valuesWithKeyRef = sourceStrings.Where(pair => HasRefKey(pair.Value));
            return values.Concat(valuesWithKeyRef);
        }

        private bool HasRefKey(string value)
        {
            if (string.IsNullOrEmpty(value)) return false;

            var trimmedValue = value.Trim();
            // {Other.Key} and {{x}} count as references; {a b} and {x}y{z} do not, because a space
            // or brace remains after trimming.
            if (trimmedValue.StartsWith('{') && trimmedValue.EndsWith('}'))
            {
                trimmedValue = trimmedValue.Trim('{', '}');
                if (!trimmedValue.Contains('{') && !trimmedValue.Contains('}') && !trimmedValue.Contains(' '))
                    return true;
            }

            return false;
        }
    }
}
