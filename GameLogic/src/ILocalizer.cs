/*
 * Supplies the display text for each localized text type.
 */
using DataBaseLib;

namespace GameLogic
{
    public interface ILocalizer
    {
        string GetLocalizedText(LocalizedTextType type);
    }
}
