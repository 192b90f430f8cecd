/*
 * Parses the command line into ConverterOptions and, on success, runs the processor for the chosen
 * mode with a fixed key-value processor chain.
 */
using System;

using CommandLine;

using Res.Converter.ConversionProcessors;
using Res.Converter.KeyValueProcessors;

namespace Res.Converter
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            Parser.Default.ParseArguments<ConverterOptions>(args)
                .WithParsed(options =>
                {
                    // Order matters: export applies these top to bottom, so blanks and references
                    // are dropped before splitting and placeholder encoding. Import undoes them
                    // bottom to top.
                    var keyValueProcessors = new KeyValueProcessors.KeyValueProcessors(
                        new EmptyValuesProcessor(),
                        new RefKeyProcessor(),
                        new YoutubeVideoKeyProcessor(),
                        new NgStringParamProcessor(),
                        new JsStringParamProcessor(),
                        new NetStringParamProcessor());

                    var conversionProcessor = ConversionProcessors.ConversionProcessors.Create(options.Mode);
                    conversionProcessor.Process(options, keyValueProcessors);
                });
        }
    }
}
