/*
 * Shapes of server replies; TimestampModel holds a status flag and an integer time.
 */
using System;

namespace ZendaRa
{
    // 服务器返回的数据格式
    public class WebDataModel
    {
        [Serializable]
        public class TimestampModel
        {
            public bool status;
            public int time;
        }
    }
}
