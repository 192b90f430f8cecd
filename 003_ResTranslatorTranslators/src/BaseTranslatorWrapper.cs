using System.Threading.Tasks;

namespace Res.Translator.Translators;

/// <summary>
/// A translator around an inner one, which gets the text unless a subclass answers it itself.
/// </summary>
public abstract class BaseTranslatorWrapper : ITranslator
{
    private readonly ITranslator _innerTranslator;

    protected BaseTranslatorWrapper(ITranslator innerTranslator)
    {
        _innerTranslator = innerTranslator;
    }

    public virtual Task<string> Translate(string text) => _innerTranslator.Translate(text);

    public void Dispose()
    {
        _innerTranslator.Dispose();
    }
}
