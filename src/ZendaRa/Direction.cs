namespace ZendaRa
{
    public enum Direction
    {
        None = 0,
        Up = 1,	//上
        Down = 2,	//下
        Left = 3,	//左边
        Right = 4//右边
    }
}
