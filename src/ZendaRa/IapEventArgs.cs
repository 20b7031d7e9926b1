/*
 * Purchase outcome event data: a success flag and product id, set by the constructor and settable
 * afterwards.
 */
using System;
using UnityEngine;


namespace ZendaRa
{
    //==============IAP事件参数=============
    public class IapEventArgs : EventArgs
    {
        public IapEventArgs(bool success, string id)
        {
            this.Success = success;
            this.iapProductId = id;
        }

        public virtual bool Success { get; set; }

        public virtual string iapProductId { get; set; }
    }
}
