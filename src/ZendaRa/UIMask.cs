/*
 * Builds a coloured backdrop that covers a parent. When touchToClose is set, a tap on the backdrop
 * pops the top entry of ContextManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace ZendaRa
{
    public class UIMask : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Hidden in the Inspector; it is set through Create.
        /// </summary>
        [HideInInspector]
        public bool touchToClose;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (touchToClose)
            {
                Singleton<ContextManager>.Instance.Pop();
            }
        }

        public static GameObject Create(Color color, Transform parent, bool touchClose)
        {
            GameObject mask = new GameObject();

            UIMask m = mask.AddComponent<UIMask>();

            m.touchToClose = touchClose;

            // Adding a UI Image also gives the object its RectTransform, which is read below, and
            // makes the backdrop a raycast target that can receive clicks.
            mask.AddComponent<Image>();

            mask.name = "mask";

            RectTransform rectTransform = mask.GetComponent<RectTransform>();
            rectTransform.SetParent(parent);

            // The anchors stretch it over the parent, and the offsets push each edge 1 unit past
            // the parent's edges.
            rectTransform.anchorMin = new Vector2(0f, 0f);
            rectTransform.anchorMax = new Vector2(1f, 1f);
            rectTransform.offsetMax = new Vector2(1f, 1f);
            rectTransform.offsetMin = new Vector2(-1f, -1f);

            rectTransform.localPosition = Vector3.zero;

            rectTransform.localScale = Vector3.one;

            rectTransform.GetComponent<Image>().color = color;

            // Index 0 draws it first, behind the parent's other children, so it sits under the
            // content it backs.
            rectTransform.SetSiblingIndex(0);

            return mask;
        }
    }
}
