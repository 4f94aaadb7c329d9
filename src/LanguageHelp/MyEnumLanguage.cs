/*
 * Enumerates two language choices with explicit values one and two.
 */
namespace LanguageHelp;

internal enum MyEnumLanguage
{
    /// <summary>
    /// Starting at one leaves the default zero matching no member.
    /// </summary>
    EN = 1,
    CN = 2
}
