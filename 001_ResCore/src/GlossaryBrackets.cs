namespace Res.Core;

/// <summary>
/// The terms are text in square or curly brackets, such as [0], {0}, {_USER_NAME_} or {Name}.
/// </summary>
public class GlossaryBrackets : Glossary
{
    private const string TermExpr = @"\[[^\[\]]+\]|\{[^{}]+\}";

    public GlossaryBrackets() : base(TermExpr)
    {
    }
}
