/*
 * Lets a chapter button report its id: each click swaps the button sprite, hides its second child
 * if shown, then calls the supplied callback with that id. A small EventArgs type also carries an
 * id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    public class MapChapterEventHelper : EventArgs
    {
        public MapChapterEventHelper(int id)
        {
            Id = id;
        }

        public virtual int Id { get; set; }
    }
}

public class MapChapterBtn : MonoBehaviour
{
    private Button actionButton;

    public void Initialize(int id, Action<int> callback)
    {
        actionButton = GetComponent<Button>();

        // Each Initialize call adds one more listener, so repeated calls make one click run the
        // callback repeatedly.
        actionButton
            .onClick
            .AddListener(
                        ()=>
                        {
                            actionButton.image.sprite = WarriorGameData.Instance.UISpriteArray.mySprites[5];
                            if (actionButton.transform.GetChild(1).gameObject.activeSelf)
                            {
                                actionButton.transform.GetChild(1).gameObject.SetActive(false);
                            }
                            callback(id);
                        });
    }
}
