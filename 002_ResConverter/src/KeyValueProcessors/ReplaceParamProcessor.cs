/*
 * On export, replaces each placeholder matched by a subclass's pattern with a numbered marker such
 * as [0]; on import, puts the original placeholders back. Decoding rereads the matching source
 * string, so each marker maps to a placeholder by order of appearance, wherever the translation
 * moved it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Res.Converter.KeyValueProcessors
{
    public abstract class ReplaceParamProcessor : IKeyValueProcessor
    {
        #region Constants

        private const char LeadingChar = '[';
        private const char TrailingChar = ']';

        #endregion

        #region Fields

        /// <summary>
        /// Built once per instance from the subclass's pattern and used for detection, encoding and
        /// decoding.
        /// </summary>
        private readonly Regex _regex;

        #endregion

        protected ReplaceParamProcessor(string paramExpr)
        {
            _regex = new Regex(paramExpr);
        }

        #region IKeyValueProcessor members

        public IEnumerable<KeyValuePair<string, string>> EnumerateResourceValues(IEnumerable<KeyValuePair<string, string>> values)
        {
            foreach (var pair in values)
            {
                if (HasParamExpr(pair.Value))
                {
                    yield return new KeyValuePair<string, string>(pair.Key, EncodeParams(pair.Value));
                }
                else
                {
                    yield return pair;
                }
            }
        }

        public IEnumerable<KeyValuePair<string, string>> EnumerateTableValues(IEnumerable<KeyValuePair<string, string>> values,
            IDictionary<string, string> sourceStrings)
        {
            // Source entries without placeholders are left out; if none remain, the table values
            // are returned unchanged.
            var sourceWithParams = sourceStrings.Where(pair => HasParamExpr(pair.Value))
                .ToDictionary(pair => pair.Key, pair => pair.Value);
            if (sourceWithParams.Count == 0)
            {
                return values;
            }

            return values.Select(pair =>
            {
                // Only keys whose source text has placeholders are decoded; all others pass
                // through as they are.
                if (!sourceWithParams.ContainsKey(pair.Key)) return pair;

                var resultText = DecodeParams(sourceWithParams[pair.Key], pair.Value);
                return new KeyValuePair<string, string>(pair.Key, resultText);
            });
        }

        #endregion

        private bool HasParamExpr(string value)
        {
            if (string.IsNullOrEmpty(value))
                return false;

            return _regex.IsMatch(value);
        }

        private string EncodeParams(string sourceText)
        {
            MatchCollection matches = _regex.Matches(sourceText);
            if (matches.Count == 0)
            {
                return sourceText;
            }

            StringBuilder resultText = new StringBuilder(sourceText.Length);
            int lastIndex = 0;
            for (var i = 0; i < matches.Count; i++)
            {
                Match match = matches[i];
                // Copies the literal text between the previous match and this one.
                if (match.Index > lastIndex)
                {
                    resultText.Append(sourceText[lastIndex..match.Index]);
                }

                resultText.Append(LeadingChar);
                // Markers follow match order, not the placeholder's own content: Hi {1}, {0}
                // becomes Hi [0], [1].
                resultText.Append(i.ToString());
                resultText.Append(TrailingChar);

                lastIndex = match.Index + match.Length;
            }

            if (lastIndex < sourceText.Length)
            {
                resultText.Append(sourceText[lastIndex..]);
            }

            return resultText.ToString();
        }

        private string DecodeParams(string sourceText, string translatedText)
        {
            // The source is matched again here, so markers map back in the same order used when
            // encoding.
            MatchCollection matches = _regex.Matches(sourceText);
            if (matches.Count == 0)
            {
                return translatedText;
            }

            for (var i = 0; i < matches.Count; i++)
            {
                // Every occurrence of [i] becomes the i-th source match, so for source Hi {1}, {0}
                // a translation Salut [1] [0] decodes to Salut {0} {1}.
                translatedText = translatedText.Replace(LeadingChar + i.ToString() + TrailingChar, matches[i].Value);
            }

            return translatedText;
        }
    }
}
