/*
 * Lists the three conversion modes, chosen by the required mode option.
 */
namespace Res.Converter
{
    public enum ConversionModes
    {
        WriteTable = 0,
        ReadTable,
        RemoveTranslation
    }
}
