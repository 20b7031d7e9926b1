/*
 * Spawns pooled text labels under targetPoint and recycles them after a lifetime. The overloads
 * store font index, animator controller index, color and singleton mode in fields and then call
 * the core Add, so a value set by one call carries over to later calls that don't pass it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class HUDText : MonoBehaviour
{
    public Transform targetPoint;
    public List<RuntimeAnimatorController> controllers;
    public List<Font> fonts;
    int fontIndex;
    int controllerIndex;
    public int fontSize = 14;
    private GameObject hudText;
    private Text txt;
    private Color color = Color.white;
    private bool singleton;
    private float lifeCycle;

    public void Add(string text, int fontIndex, int controllerIndex, float lifeCycle = 3, bool singleton = false)
    {
        this.controllerIndex = controllerIndex;
        this.fontIndex = fontIndex;
        this.lifeCycle = lifeCycle;
        this.singleton = singleton;
        Add(text, lifeCycle, singleton);
    }

    public void Add(string text, Color color, float lifeCycle = 3, bool singleton = false)
    {
        this.color = color;
        this.lifeCycle = lifeCycle;
        this.singleton = singleton;
        Add(text, lifeCycle, singleton);
    }

    public void Add(string text, int fontIndex, float lifeCycle = 3, bool singleton = false)
    {
        this.fontIndex = fontIndex;
        this.lifeCycle = lifeCycle;
        this.singleton = singleton;
        Add(text, lifeCycle, singleton);
    }

    public void Add(string text, float lifeCycle = 3, bool singleton = false)
    {
        // Singleton mode clears earlier labels first, so only the new one shows.
        if (singleton)
            DestroyAll();
        Animator animator = null;

        hudText = ZendaRa.ResourceManager.Instance.GetObjectFromPool("BloodText", true, 20, typeof(ZendaRa.PoolObject), true);

        // A pooled object gets its Text and Animator on first use. Later uses keep those
        // components but reapply font, size, color and controller, because these can differ
        // between calls.
        if (!hudText.transform.HasComponent<Text>())
        {
            txt = hudText.AddComponent<Text>();
            // fontIndex and controllerIndex have to be valid positions in fonts and controllers,
            // or the indexing throws.
            txt.font = fonts[fontIndex];
            txt.fontSize = fontSize;
            txt.color = color;
            animator = hudText.AddComponent<Animator>();
            animator.runtimeAnimatorController = controllers[controllerIndex];
        }
        else
        {
            txt = hudText.GetComponent<Text>();
            txt.font = fonts[fontIndex];
            txt.fontSize = fontSize;
            txt.color = color;
            animator = hudText.GetComponent<Animator>();
            animator.runtimeAnimatorController = controllers[controllerIndex];
        }

        txt.text = text;
        hudText.name = "HUDText_" + text;
        hudText.transform.SetParent(targetPoint);
        hudText.transform.localPosition = Vector3.zero;
        hudText.transform.localRotation = Quaternion.identity;
        // Stretching the rect to the parent with zero offsets makes the label fill targetPoint,
        // centered.
        RectTransform rt = txt.GetComponent<RectTransform>();
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;
        txt.alignment = TextAnchor.MiddleCenter;

        // Each label gets its own coroutine; with a lifeCycle of 3 it goes back to the pool 3 s
        // later.
        StartCoroutine(Recycle(lifeCycle, hudText));
    }
    private IEnumerator Recycle(float lifeCycle, GameObject text)
    {
        yield return Yielders.GetWaitForSeconds(lifeCycle);
        ZendaRa.ResourceManager.Instance.ReturnObjectToPool(text);
    }

    public void DestroyAll()
    {
        // Stopping coroutines cancels every pending Recycle, so labels are returned here instead;
        // only active children of this transform are handled.
        StopAllCoroutines();
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
                ZendaRa.ResourceManager.Instance.ReturnObjectToPool(transform.GetChild(i).gameObject);
        }
    }
}
