/*
 * Takes text with exactly four tab-separated sections whose fourth section holds an even number of
 * semicolon-separated items. It translates only the second item of each pair, one call per item,
 * and rebuilds the text. Any other shape is translated whole by the wrapped translator.
 */
using System;
using System.Threading.Tasks;

namespace Res.Translator.Translators
{
    public class YoutubeVideoTranslator : BaseTranslatorWrapper
    {
        public YoutubeVideoTranslator(ITranslator innerTranslator)
            : base(innerTranslator)
        {
        }

        public override async Task<string> Translate(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            var videoSections = text.Split('\t');
            if (videoSections.Length != 4)
                return await base.Translate(text);
            
            var videoParts = videoSections[3].Split(';');
            if (videoParts.Length == 0 || videoParts.Length % 2 != 0)
                return await base.Translate(text);
            
            // For "a\tb\tc\t0;Hello;5;World" the parts are [0, Hello, 5, World]; only indexes 1
            // and 3 are translated.
            for (int i = 0; i < videoParts.Length / 2; i++)
            {
                videoParts[2 * i + 1] = await base.Translate(videoParts[2 * i + 1]);
            }

            videoSections[3] = string.Join(';', videoParts);
            return string.Join('\t', videoSections);
        }
    }
}
