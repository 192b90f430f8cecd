/*
 * Defines one conversion step, given the parsed options and the key-value processor chain.
 */
using Res.Converter.KeyValueProcessors;

namespace Res.Converter.ConversionProcessors
{
    public interface IConversionProcessor
    {
        void Process(ConverterOptions options, IKeyValueProcessor keyValueProcessor);
    }
}
