/*
 * Three ad positions in a session: start, middle and end.
 */
namespace ZendaRa
{
    public enum AdsPosition
    {
        GameStart,
        GameMiddle,
        GameEnd
    }
}
