/*
 * Splits a tab-separated value with four sections, whose last section is a semicolon list of
 * pairs, into one table entry per pair's second item, and reassembles it on import. Export yields
 * keys shaped Key|count|index. Import rebuilds objects from the source strings and lets matching
 * table rows overwrite their pieces instead of passing them on. Each rebuilt value is yielded
 * after all other values, and untouched pieces keep their source text. A shared Context carries
 * the object list through the import.
 */
using System.Collections.Generic;
using System.Linq;

namespace Res.Converter.KeyValueProcessors
{
    public class YoutubeVideoKeyProcessor : IKeyValueProcessor
    {
        public IEnumerable<KeyValuePair<string, string>> EnumerateResourceValues(IEnumerable<KeyValuePair<string, string>> values)
        {
            foreach (var pair in values)
            {
                // Values that do not fit this shape pass through unchanged.
                var videoObject = VideoObject.TryCreate(pair);
                if (videoObject == null)
                {
                    yield return pair;
                    continue;
                }

                foreach (var part in videoObject.TranslationParts)
                    yield return part;
            }
        }

        public IEnumerable<KeyValuePair<string, string>> EnumerateTableValues(IEnumerable<KeyValuePair<string, string>> values,
            IDictionary<string, string> sourceStrings)
        {
            // Context is a struct, so it is passed by ref to keep the list set in EnumerateSources
            // visible here.
            Context ctx = default;
            EnumerateSources(sourceStrings, ref ctx);

            foreach (var pair in values)
            {
                if (TryUpdateObject(pair, ref ctx))
                    continue;

                yield return pair;
            }

            // Runs only after every table value has been consumed, so these rebuilt values always
            // come last.
            foreach (var videoObj in ctx.VideoObjects)
                yield return new KeyValuePair<string, string>(videoObj.Key, videoObj.ToString());
        }

        private void EnumerateSources(IDictionary<string, string> sourceStrings, ref Context ctx)
        {
            ctx.VideoObjects =
                sourceStrings.Select(VideoObject.TryCreate).Where(vo => vo != null)
                    .ToList();
        }

        private bool TryUpdateObject(KeyValuePair<string, string> pair, ref Context ctx)
        {
            if (ctx.VideoObjects.Count == 0)
            {
                return false;
            }

            // The first object that accepts the key takes the row.
            foreach (var videoObject in ctx.VideoObjects)
            {
                if (videoObject.TryUpdate(pair))
                    return true;
            }

            return false;
        }

        #region Nested types

        private class VideoObject
        {
            private readonly string[] _sections;
            private readonly string[] _parts;

            private VideoObject(string key, string[] sections, string[] parts)
            {
                Key = key;
                _sections = sections;
                _parts = parts;
            }

            public string Key { get; }

            public IEnumerable<KeyValuePair<string, string>> TranslationParts
            {
                get
                {
                    // Example: a fourth section of t1;Intro;t2;Outro gives partsCount 2 and yields
                    // Key|2|0 with Intro and Key|2|1 with Outro; the even-indexed items are never
                    // exported.
                    var partsCount = _parts.Length / 2;
                    for (var i = 0; i < partsCount; i++)
                    {
                        yield return new(
                        $"{Key}|{partsCount}|{i}",
                        _parts[2 * i + 1]);
                    }
                }
            }

            public static VideoObject TryCreate(KeyValuePair<string, string> kvp)
            {
                if (string.IsNullOrEmpty(kvp.Value)) return null;

                var sections = kvp.Value.Split('\t');
                // Requires exactly four tab-separated sections; otherwise this returns null.
                if (sections.Length != 4) return null;

                var parts = sections[3].Split(';');
                // The fourth section must split into an even, non-zero number of semicolon items.
                if (parts.Length == 0 || parts.Length % 2 != 0) return null;

                return new(kvp.Key, sections, parts);
            }

            public override string ToString()
            {
                // Writes the current pieces back into the fourth section before joining, so
                // updates from TryUpdate appear in the result.
                _sections[3] = string.Join(';', _parts);
                return string.Join('\t', _sections);
            }

            public bool TryUpdate(KeyValuePair<string, string> kvp)
            {
                var splitKey = kvp.Key.Split('|');
                // The key must name this object, repeat its pair count and give an in-range index;
                // otherwise another object may claim the row.
                if (splitKey.Length != 3 || splitKey[0] != Key ||
                    !int.TryParse(splitKey[1], out var partsCount) || partsCount != _parts.Length / 2 ||
                    !int.TryParse(splitKey[2], out var index) || index < 0 || index >= partsCount)
                    return false;

                // Only the second item of the pair is replaced.
                _parts[index * 2 + 1] = kvp.Value;
                return true;
            }
        }

        private struct Context
        {
            public List<VideoObject> VideoObjects;
        }

        #endregion
    }
}
