/*
 * Lazily created singleton front end for floating text. Every Add overload takes a FloatTextItem
 * from the resource pool by its prefab path and hands the arguments to that item, which animates
 * itself and returns to the pool.
 */
using ZendaRa;
using UnityEngine;

public class FloatText
{
    private static FloatText Instance;

    private FloatText() { }

    /// <summary>
    /// Created on the first call and kept for the rest of the run; nothing here resets it.
    /// </summary>
    public static FloatText getInstance()
    {
        if (Instance == null)
        {
            Instance = new FloatText();
        }
        return Instance;
    }

    /// <summary>
    /// 屏幕坐标浮空字
    /// </summary>
    public void Add(string text, Vector3 position, FloatDirection floatDirection = FloatDirection.RIGHT)
    {
        GameObject floatText = ResourceManager.Instance.GetObjectFromPool(FloatTextItem.prefabPath);
        FloatTextItem item = floatText.GetComponent<FloatTextItem>();
        item.Add(text, position, floatDirection);
    }

    /// <summary>
    /// 局部坐标浮空字
    /// </summary>
    public void Add(string text, Transform parent, Vector3 localPosition)
    {
        GameObject floatText = ResourceManager.Instance.GetObjectFromPool(FloatTextItem.prefabPath);
        FloatTextItem item = floatText.GetComponent<FloatTextItem>();
        item.Add(text, parent, localPosition);
    }

    /// <summary>
    /// 局部坐标浮空字
    /// </summary>
    public void Add(string text, Transform parent, Vector3 localPosition, Color color, float time = 2f, float scaleFactor = 1.0f)
    {
        GameObject floatText = ResourceManager.Instance.GetObjectFromPool(FloatTextItem.prefabPath);
        FloatTextItem item = floatText.GetComponent<FloatTextItem>();
        item.Add(text, parent, localPosition, color, time, scaleFactor);
    }

}
