/*
 * Splits a locale id written as "translator=resource" into its two parts, so one setting can name
 * different locales for the translator and for resource files; any other input serves as both.
 */
namespace Res.Core.Helpers;

public static class LanguageHelper
{
    public static string GetTranslatorLocale(this string localeId) =>
        GetLocaleInfo(localeId).translatorLocaleId;

    public static string GetResourceLocale(this string localeId) =>
        GetLocaleInfo(localeId).resourceLocaleId;

    private static (string resourceLocaleId, string translatorLocaleId) GetLocaleInfo(this string localeId)
    {
        if (!string.IsNullOrWhiteSpace(localeId))
        {
            var tokens = localeId.Split('=');
            
            // Only exactly two non-blank parts qualify: "zh-Hans=zh-CN" gives translator "zh-Hans"
            // and resource "zh-CN", while "a=b=c" or "=fr" is returned unchanged for both.
            if (tokens.Length == 2 && !tokens.Any(string.IsNullOrWhiteSpace))
            {
                return (tokens[1], tokens[0]);
            }
        }

        return (localeId, localeId);
    }
}
