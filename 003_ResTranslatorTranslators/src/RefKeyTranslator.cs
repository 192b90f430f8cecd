/*
 * Sends text to the wrapped translator unless the trimmed text is a single brace-enclosed key,
 * which is returned unchanged.
 */
using System.Threading.Tasks;

namespace Res.Translator.Translators
{
    public class RefKeyTranslator : BaseTranslatorWrapper
    {
        public RefKeyTranslator(ITranslator innerTranslator)
            : base(innerTranslator)
        {
        }

        public override async Task<string> Translate(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            var trimmedText = text.Trim();
            if (trimmedText.StartsWith('{') && trimmedText.EndsWith('}'))
            {
                // Trim strips every leading and trailing brace: "{Key}" and "{{Key}}" both give
                // "Key" and skip translation, while "{hello world}" has a space and is translated.
                trimmedText = trimmedText.Trim('{', '}');
                if (!(trimmedText.Contains('{') || trimmedText.Contains('}') || trimmedText.Contains(' ')))
                    return text;
            }

            return await base.Translate(text);
        }
    }
}
