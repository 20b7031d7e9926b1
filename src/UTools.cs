/*
 * UI and transform helpers: yellow rich-text debug strings, setting world x, and greying an Image
 * or Text by giving it the material at Resources path Material/Gray.
 */
using UnityEngine.UI;
using UnityEngine;
using ZendaRa;
public static class UTools{
    public static string DebugYellow(string str){
        // Adds an arrow prefix and a rich-text colour tag, which only shows in consoles that
        // render rich text.
        return "-><color=#FFFF00>" + str + "</color>";
    }

    public static void SetPositionX(this Transform t,float newX)
    {
        // Keeps world y and z.
        t.position = new Vector3(newX, t.position.y, t.position.z);
    }

    public static void GrayImage(this Transform tran, bool isGray)
    {
        Image image = tran.GetComponent<Image>();
        if (null == image)
        {
            return;
        }
        if (isGray)
        {
            // If the material cannot be loaded, the image keeps its current material.
            Material m = Resources.Load("Material/Gray") as Material;
            if (null != m)
            {
                image.material = m;
            }
        }
        else
        {
            // A null material makes the Graphic fall back to its default material.
            image.material = null;
        }
    }

    public static void GrayText(this Transform tran, bool isGray)
    {
        Text t = tran.GetComponent<Text>();
        if (null == t)
        {
            return;
        }
        if (isGray)
        {
            // Same rule as GrayImage: a missing material leaves the text unchanged.
            Material m = Resources.Load("Material/Gray") as Material;
            if (null != m)
            {
                t.material = m;
            }
        }
        else
        {
            t.material = null;
        }
    }
}
