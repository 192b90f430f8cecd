/*
 * Encodes <x id=... equiv-text=... elements, matching lazily up to the first /> after equiv-text.
 */
namespace Res.Converter.KeyValueProcessors
{
    public class NgStringParamProcessor : ReplaceParamProcessor
    {
        #region Constants

        private const string ParamExpr = "<x id=\".*?\" equiv-text=\".*?/>";

        #endregion

        public NgStringParamProcessor() : base(ParamExpr)
        {
        }
    }
}
