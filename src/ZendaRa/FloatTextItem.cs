/*
 * Pooled floating label that jumps, rises, fades and returns itself to the pool. The
 * world-position Add parents it under the view at the top of the context stack and tweens in world
 * space through screen coordinates. The local Add overloads tween in the parent's local space.
 * PlayAnimation splits time into phases: a jump over 33%, a rise starting at 34%, and a fade
 * starting at 51% and lasting 50%, followed by release.
 */
using DG.Tweening;
using System.Collections;
using TypeReferences;
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    public class FloatTextItem : PoolObject
    {
        /// <summary>
        /// FloatText takes pooled instances by this path.
        /// </summary>
        public static string prefabPath = "Prefab/Gadget/FloatText";
        private Text text;

        private Vector3 position;
        private Vector3 initPosition;
        private FloatDirection floatDirection;
        public float time = 2f;
        public Color color = Color.gray;
        private float scaleFactor = 1f;

        private void Awake()
        {
            text = GetComponent<Text>();
        }

        public void Add(string text, Vector3 position, FloatDirection floatDirection)
        {
            // The holder is the UIRoot child named after the top view, so the label appears on the
            // screen currently showing.
            Transform holder = GameObject.FindWithTag("UIRoot").transform.Find(Singleton<ContextManager>.Instance.PeekStackTopView());
            transform.SetParent(holder);
            transform.position = position;
            // Offsets are measured in screen pixels from this point and converted back to world
            // space in PlayAnimation.
            initPosition = Camera.main.WorldToScreenPoint(position);
            // scaleFactor keeps the value from the last colored Add on this pooled object and is 1
            // until then.
            transform.localScale = Vector3.one * scaleFactor;
            this.floatDirection = floatDirection;
            this.text.text = text;
            // Color is reapplied on every Add, which matters because the fade leaves a reused text
            // fully transparent.
            this.text.color = color;

            StartCoroutine(PlayAnimation());
        }

        public void Add(string text, Transform parent, Vector3 localPosition, Color color, float time, float scaleFactor)
        {
            this.time = time;
            this.color = color;
            this.scaleFactor = scaleFactor;
            Add(text, parent, localPosition);
        }

        public void Add(string text, Transform parent, Vector3 localPosition)
        {
            transform.SetParent(parent);
            transform.localPosition = localPosition;
            initPosition = localPosition;
            // Local labels always drift left, whatever direction FloatText's screen overload would
            // use.
            floatDirection = FloatDirection.LEFT;
            transform.localScale = Vector3.one * scaleFactor;
            this.text.text = text;
            this.text.color = color;
            StartCoroutine(PlayAnimation(true));
        }

        private IEnumerator PlayAnimation(bool local = false)
        {
            if (local)
            {

                switch (floatDirection)
                {
                    case FloatDirection.LEFT:
                        transform.DOLocalJump(new Vector3(initPosition.x - 60, initPosition.y + 20, 0), 30, 1, time * 0.33f, true);
                        break;
                    case FloatDirection.RIGHT:
                        transform.DOLocalJump(new Vector3(initPosition.x + 60, initPosition.y + 20, 0), 30, 1, time * 0.33f, true);
                        break;
                    case FloatDirection.UP:
                        transform.DOLocalJump(new Vector3(initPosition.x, initPosition.y + 20, 0), 30, 1, time * 0.33f, true);
                        break;
                }

            }
            else
            {
                switch (floatDirection)
                {
                    case FloatDirection.LEFT:
                        // A screen z of 1 places the target one unit in front of the main camera.
                        transform.DOJump(Camera.main.ScreenToWorldPoint(new Vector3(initPosition.x - 60, initPosition.y + 20, 1)), 0.3f, 1, time * 0.33f);
                        break;
                    case FloatDirection.RIGHT:
                        transform.DOJump(Camera.main.ScreenToWorldPoint(new Vector3(initPosition.x + 60, initPosition.y + 20, 1)), 0.3f, 1, time * 0.33f);
                        break;
                    case FloatDirection.UP:
                        transform.DOJump(Camera.main.ScreenToWorldPoint(new Vector3(initPosition.x, initPosition.y + 20, 1)), 0.3f, 1, time * 0.33f);
                        break;
                }
                transform.position = new Vector3(transform.position.x, transform.position.y, 1);
            }


            yield return Yielders.GetWaitForSeconds(time * 0.34f);
            if (local)
            {
                // This moves to local y 60 as an absolute value, not 60 above the start.
                transform.DOLocalMoveY(60f, time * 0.67f, true);
            }
            else
            {
                transform.DOMoveY(Camera.main.ScreenToWorldPoint(new Vector3(initPosition.x, initPosition.y + 100, 1)).y, time * 0.67f);
                transform.position = new Vector3(transform.position.x, transform.position.y, 1);
            }


            // With a time of 2, the jump ends at 0.66 s, the rise runs from 0.68 to 2.02 s, the
            // fade runs from 1.02 to 2.02 s, and the object is returned at 2.02 s.
            yield return Yielders.GetWaitForSeconds(time * 0.17f);
            text.DOColor(Color.clear, time * 0.5f);
            yield return Yielders.GetWaitForSeconds(time * 0.5f);

            ResourceManager.Instance.ReturnObjectToPool(gameObject);
        }

    }
}
