// Stand-in for the GoogleTranslateFreeApi package, which no registry here serves: a language by its
// ISO code.
namespace GoogleTranslateFreeApi;

public class Language
{
    public static readonly Language English = new("en");

    public Language(string iso639)
    {
        ISO639 = iso639;
    }

    public string ISO639 { get; }
}
