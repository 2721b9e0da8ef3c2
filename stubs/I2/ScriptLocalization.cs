// Stand-in for the I2 Localization plug-in: the game's texts are written in English, the source language, so a term is its own text.
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        public static string Get(string term)
        {
            return term;
        }
    }
}
