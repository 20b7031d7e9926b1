using UnityEngine;

namespace ZendaRa
{
    public enum Side
        {
            /// <summary>
            /// Null w/ a capital N due to it being a reserved word.
            /// </summary>
            Null,
            Top,
            Bottom,
            Right,
            Left,
            TopRight,
            TopLeft,
            BottomRight,
            BottomLeft
        }
}
