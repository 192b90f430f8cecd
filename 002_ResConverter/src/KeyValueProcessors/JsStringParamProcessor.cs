/*
 * Encodes placeholders such as {_USER_NAME_}: braces around underscore-delimited upper-case
 * letters, digits and underscores.
 */
namespace Res.Converter.KeyValueProcessors
{
    public class JsStringParamProcessor : ReplaceParamProcessor
    {
        #region Constants

        private const string ParamExpr = "{_([A-Z0-9]|_)+_}";

        #endregion

        public JsStringParamProcessor() : base(ParamExpr)
        {
        }
    }
}
