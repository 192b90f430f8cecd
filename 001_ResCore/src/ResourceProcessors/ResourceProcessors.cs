/*
 * Picks the resource processor from the file extension, ignoring case and the dot, so
 * "Strings.RESX" gets the RESX processor; any other extension, including none, throws
 * NotSupportedException.
 */
namespace Res.Core.ResourceProcessors;

public static class ResourceProcessors
{
    public static IResourceProcessor Create(string filePath) =>
        Path.GetExtension(filePath).TrimStart('.').ToLower() switch
        {
            "resx" => new ResxResourceProcessor(),
            "xlf" => new XlfResourceProcessor(),
            "json" => new JsonResourceProcessor(),
            var ext => throw new NotSupportedException(ext.ToUpper() + " resource format is not supported"),
        };
}
