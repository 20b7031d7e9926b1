/*
 * Binds the player information context to the prefab path under View/Common that its UIType names.
 */
using System.Xml.Serialization;
using LitJson;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using ZendaRa;


namespace ZendaRa
{
    public class PlayerInformationContext : BaseContext
    {
        public PlayerInformationContext() : base(new UIType("View/Common/PlayerInformationView")) { }
    }
}
