/*
 * Encodes placeholders made of a single digit in braces, such as {0} or {3}.
 */
namespace Res.Converter.KeyValueProcessors
{
    public class NetStringParamProcessor : ReplaceParamProcessor
    {
        #region Constants

        private const string ParamExpr = "\\{[0-9]{1}\\}";

        #endregion

        public NetStringParamProcessor() : base(ParamExpr)
        {
        }
    }
}
