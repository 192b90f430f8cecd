/*
 * Asynchronously translates one string; implementations must also be disposable.
 */
using System;
using System.Threading.Tasks;

namespace Res.Translator.Translators;

public interface ITranslator : IDisposable
{
    Task<string> Translate(string text);
}
