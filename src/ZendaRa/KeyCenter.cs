/*
 * Constant key strings, each equal to its own constant's name.
 */
namespace ZendaRa
{
    // PlayerPrefs 键
    public static class KeyCenter
    {
        public const string FIRST_ENTER_GAME = "FIRST_ENTER_GAME";
        public const string FIRST_PURCHASE_IS_OVER = "FIRST_PURCHASE_IS_OVER";
    }
}
