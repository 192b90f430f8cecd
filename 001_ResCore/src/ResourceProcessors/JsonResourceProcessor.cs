/*
 * Reads JSON resource files by flattening nested objects and arrays into keys such as
 * "menu.items[0].title", and writes translations by rebuilding that nesting from the same keys.
 * GetObjectValues and GetArrayValues call each other recursively to produce the flat pairs.
 * Writer.AddTranslation walks or creates the matching objects and arrays under one in-memory root,
 * and Dispose writes that whole tree to the translation file, replacing its content. The writer
 * starts from an empty object, so only translations added before disposal reach the file.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Res.Core.ResourceProcessors;

public class JsonResourceProcessor : IResourceProcessor
{
    /// <summary>
    /// The source file and target locale are not used, because the JSON output is built only from
    /// the ids passed to AddTranslation.
    /// </summary>
    public IResourceWriter CreateWriter(string translationFile, string sourceFile, string targetLocale) =>
        new Writer(translationFile);

    /// <summary>
    /// A missing source file is an error here, while a missing translation file simply means there
    /// are no translations yet.
    /// </summary>
    public IDictionary<string, string> ReadSourceStrings(string sourceFile) =>
        new Dictionary<string, string>(GetObjectValues(LoadObjectFromFile(sourceFile) ??
                                                       throw new FileNotFoundException($"Could not find file '{sourceFile}'.", sourceFile)));

    public IDictionary<string, string> ReadExistingTranslations(string translationFile)
    {
        var obj = LoadObjectFromFile(translationFile);
        // Building the dictionary from the flattened pairs throws on duplicate keys, for example
        // when a literal property "a.b" sits beside a nested object a containing b.
        return obj is null ? new Dictionary<string, string>() : new Dictionary<string, string>(GetObjectValues(obj));
    }

    /// <summary>
    /// Returns null only when the file does not exist; a file whose root is not a JSON object makes
    /// Parse throw.
    /// </summary>
    private JObject LoadObjectFromFile(string filePath)
    {
        if (!File.Exists(filePath))
            return null;
        
        return JObject.Parse(File.ReadAllText(filePath));
    }

    private IEnumerable<KeyValuePair<string, string>> GetObjectValues(JObject obj)
    {
        foreach (var property in obj.Properties())
        {
            switch (property.Value)
            {
                case JValue value:
                    // Non-string scalars such as numbers and booleans come back in their string
                    // form.
                    yield return new KeyValuePair<string, string>(property.Name, value.Value<string>());
                    break;
                
                case JObject child:
                    foreach (var childPair in GetObjectValues(child))
                        yield return new KeyValuePair<string, string>(property.Name + '.' + childPair.Key, childPair.Value);
                    break;
                
                case JArray array:
                    foreach (var childPair in GetArrayValues(array))
                        yield return new KeyValuePair<string, string>(property.Name + childPair.Key, childPair.Value);
                    break;
            }
        }
    }
    
    private IEnumerable<KeyValuePair<string, string>> GetArrayValues(JArray array)
    {
        // The index advances for every child, so keys always match the element's position in the
        // array.
        var i = 0;
        foreach (var token in array.Children())
        {
            switch (token)
            {
                case JObject child:
                    foreach (var childPair in GetObjectValues(child))
                        yield return new KeyValuePair<string, string>($"[{i}].{childPair.Key}", childPair.Value);
                    break;

                case JArray subArray:
                    foreach (var childPair in GetArrayValues(subArray))
                        yield return new KeyValuePair<string, string>($"[{i}]{childPair.Key}", childPair.Value);
                    break;
                
                case JValue value:
                    yield return new KeyValuePair<string, string>($"[{i}]", value.Value<string>());
                    break;
            }

            i++;
        }
    }

    private class Writer : IResourceWriter
    {
        private readonly string _translationFile;
        /// <summary>
        /// The whole output tree, built up by AddTranslation and written out by Dispose.
        /// </summary>
        private readonly JObject _root;

        public Writer(string translationFile)
        {
            _translationFile = translationFile;
            _root = new JObject();
        }

        public void AddTranslation(string resourceId, string translation)
        {
            // Blank ids and ids with an empty segment, such as "a..b", are silently ignored.
            if(string.IsNullOrWhiteSpace(resourceId))
                return;
            
            var keys = resourceId.Split('.');
            
            if (keys.Any(string.IsNullOrWhiteSpace))
                return;
            
            var o = _root;
            // Every segment except the last names a container to descend into; the last one names
            // where the value goes.
            for (var i = 0; i < keys.Length - 1; i++)
            {
                var key = keys[i];
                
                // A segment such as "items[2]" becomes the property "items" with indexes [2]; if
                // no indexes parse, the segment is used as a plain property name.
                if (TryExtractIndexes(ref key, out var indexes))
                {
                    JArray arr;
                    if (o.ContainsKey(key))
                    {
                        arr = o[key] as JArray;
                        // If the property already holds something other than an array, the whole
                        // entry is dropped rather than overwriting it.
                        if(arr is null)
                            return;
                    }
                    else
                    {
                        arr = [];
                        o.Add(key, arr);
                    }
                    
                    for (var j = 0; j < indexes.Length; j++)
                    {
                        var index = indexes[j];

                        // Pads the array with empty objects up to the index, so index 2 on an
                        // empty array adds three objects.
                        while (index >= arr.Count)
                            arr.Add(new JObject());
                        
                        // For "a[1][0]", each index except the last selects a nested array, and
                        // any non-array already in that slot is replaced.
                        if (j < indexes.Length - 1)
                        {
                            if (arr[index] is JArray nested)
                                arr = nested;
                            else
                            {
                                nested = [];
                                arr[index] = nested;

                                arr = nested;
                            }
                        }
                        else
                        {
                            // The final index must hold an object for the next segment to descend
                            // into; a value or array already there is replaced by a new object.
                            if (arr[index] is JObject objAtIndex)
                                o = objAtIndex;
                            else
                            {
                                o = [];
                                arr[index] = o;
                            }
                        }
                    }
                }
                else
                {
                    if (o.ContainsKey(key))
                    {
                        // An existing property that is not an object stops the entry, so earlier
                        // values are never overwritten by a path.
                        o = o[key] as JObject;
                        if(o is null)
                            return;
                    }
                    else
                    {
                        var newObj = new JObject();
                        o.Add(key, newObj);
                        o = newObj;
                    }
                }
            }

            // The last segment holds the translation itself, either as a plain property or as an
            // array slot.
            var lastKey = keys[^1];
            if (TryExtractIndexes(ref lastKey, out var lastIndexes))
            {
                JArray lastArr;
                if (o.ContainsKey(lastKey))
                {
                    lastArr = o[lastKey] as JArray;
                    if(lastArr is null)
                        return;
                }
                else
                {
                    lastArr = [];
                    o.Add(lastKey, lastArr);
                }
                    
                for (var j = 0; j < lastIndexes.Length; j++)
                {
                    var index = lastIndexes[j];

                    // Padding uses empty objects just as for intermediate segments, and only the
                    // addressed slot receives the value.
                    while (index >= lastArr.Count)
                        lastArr.Add(new JObject());
                        
                    if (j < lastIndexes.Length - 1)
                    {
                        if (lastArr[index] is JArray nested)
                            lastArr = nested;
                        else
                        {
                            nested = [];
                            lastArr[index] = nested;

                            lastArr = nested;
                        }
                    }
                    else
                    {
                        // The value replaces whatever occupied the slot, including padding or
                        // earlier objects.
                        lastArr[index] = new JValue(translation);
                    }
                }
            }
            else
            {
                if (o.ContainsKey(lastKey))
                {
                    // An existing object or array under the same name is left untouched and the
                    // translation is dropped.
                    if (o[lastKey] is JValue lastValue)
                        lastValue.Value = translation;
                }
                else
                {
                    o.Add(lastKey, new JValue(translation));
                }
            }
        }

        /// <summary>
        /// "a[1][2]" splits into "a", "1]" and "2]", giving indexes [1, 2] and key "a". It returns
        /// false, leaving key unchanged, when there is no "[", the name part contains "]", or any
        /// part lacks a closing "]" or a non-negative integer.
        /// </summary>
        private bool TryExtractIndexes(ref string key, out int[] indexes)
        {
            var parts = key.Split('[');
            indexes = null;
            
            if(parts.Length < 2 || parts[0].Contains(']'))
                return false;
            
            indexes = new int[parts.Length - 1];

            for (var i = 0; i < indexes.Length; i++)
            {
                var indexPart = parts[i + 1];
                
                if(!indexPart.EndsWith(']'))
                    return false;
                
                if(!int.TryParse(indexPart.TrimEnd(']'), out var index) || index < 0)
                    return false;
                
                indexes[i] = index;
            }
            
            key = parts[0];
            return true;
        }

        /// <summary>
        /// Does nothing; because the file is rebuilt from an empty root, an id that is never added
        /// is already absent from the output.
        /// </summary>
        public void RemoveTranslation(string resourceId)
        {
        }

        public void Dispose()
        {
            // CreateText replaces any existing file, and the using declarations dispose the JSON
            // writer before the file stream, so the JSON is flushed before the file closes.
            using var fileWriter = File.CreateText(_translationFile);
            using var writer = new JsonTextWriter(fileWriter)
            {
                Formatting = Formatting.Indented
            };
            _root.WriteTo(writer);
        }
    }
}
