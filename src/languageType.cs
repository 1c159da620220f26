/*
 * Lists language codes as enum members, with simplified and traditional Chinese kept separate.
 */
namespace DRABELIA
{
    public enum languageType
    {
        en, xml,

        zh_Hans,    //简体中文
        zh_Hant,    //繁体中文
    }
}
