/*
 * Checks the bracket glossary on its own: marker numbering, the round trip, mirrored markers and
 * null text.
 */
using Res.Core;
using Xunit;

namespace Res.Tests;

public class GlossaryTests
{
    [Fact]
    public void Each_distinct_term_gets_one_marker_and_comes_back_in_one_pass()
    {
        // Worked example: [1] becomes [0], both {Name} become [1], and {0} becomes [2].
        const string text = "[1] {Name} and {0}, again {Name}";
        var glossary = new GlossaryBrackets();
        glossary.DetectPatterns(text);

        var patterns = glossary.SubstituteWithPatterns(text);

        Assert.Equal("[0] [1] and [2], again [1]", patterns);
        Assert.Equal(text, glossary.SubstituteWithText(patterns, false));
    }

    [Fact]
    public void A_mirrored_marker_is_taken_back_only_for_a_right_to_left_target()
    {
        var glossary = new GlossaryBrackets();
        glossary.DetectPatterns("{_USER_NAME_} x");

        // ]0[ is restored only when isRightToLeft is true; otherwise it is left as it is.
        Assert.Equal("x {_USER_NAME_}", glossary.SubstituteWithText("x ]0[", true));
        Assert.Equal("x ]0[", glossary.SubstituteWithText("x ]0[", false));
    }

    [Fact]
    public void A_null_text_comes_back_as_it_is()
    {
        var glossary = new GlossaryBrackets();
        glossary.DetectPatterns(null);

        Assert.Null(glossary.SubstituteWithPatterns(null));
        Assert.Null(glossary.SubstituteWithText(null, true));
    }
}
