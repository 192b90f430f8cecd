/*
 * Maps a conversion mode to a new processor instance; Program calls this once per run with the
 * parsed mode option.
 */
namespace Res.Converter.ConversionProcessors
{
    public static class ConversionProcessors
    {
        public static IConversionProcessor Create(ConversionModes mode)
        {
            switch (mode)
            {
                case ConversionModes.WriteTable:
                    return new WriteTableProcessor();
                case ConversionModes.ReadTable:
                    return new ReadTableProcessor();
                case ConversionModes.RemoveTranslation:
                    return new RemoveTranslationProcessor();
            }

            // Reached only for a value outside the three named modes, such as an integer cast to
            // the enum.
            throw new System.NotSupportedException();
        }
    }
}
