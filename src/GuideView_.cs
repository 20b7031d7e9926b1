/*
 * Start needs guideData to be set beforehand. It reparents this overlay under the UIRoot-tagged
 * object, moves its button onto the named area and keeps that area's Button. A click destroys the
 * overlay, then posts the end-of-step event, then forwards the click.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

// 新手引导界面：把引导按钮放在本步骤要点击的区域（guideData.AreaName）上，点击后结束此步骤，区域是按钮时再点击它
public class GuideView_ : MonoBehaviour
{
    public static GuideView_ Instance;
    public GuideData guideData;
    private Button areaButton;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Transform uiRoot = GameObject.FindGameObjectWithTag("UIRoot").transform;
        // Passing false keeps the prefab's local position, rotation and scale under the new parent
        // instead of its world position.
        transform.SetParent(uiRoot, false);
        Transform button = transform.Find("Button");
        button.GetComponent<Button>().onClick.AddListener(OnClickEnd);

        // If no area matches, the button stays where it is and areaButton stays null, so a click
        // only ends the step.
        Transform area = FindArea(uiRoot, guideData.AreaName);
        if (area != null)
        {
            button.position = area.position;
            areaButton = area.GetComponent<Button>();
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    // 界面中最深一层同名的物体（地图 map1 下的区域 map1 优先于地图本身）
    Transform FindArea(Transform parent, string areaName)
    {
        Transform found = null;
        foreach (Transform child in parent)
        {
            // The overlay itself is skipped so its own children are never matched.
            if (child == transform)
            {
                continue;
            }
            if (child.name == areaName)
            {
                found = child;
            }
            // A match found later overrides an earlier one, sibling or ancestor, so the last match
            // in depth-first order wins.
            Transform inner = FindArea(child, areaName);
            if (inner != null)
            {
                found = inner;
            }
        }
        return found;
    }

    void OnClickEnd()
    {
        // Destroy takes effect at the end of the frame, so the notification and the forwarded
        // click below still run.
        Destroy(gameObject);
        Singleton<XJEventManager>.Instance.PostNotification("GUIDE_EVENT_END", this, new GuideEvent(guideData));
        if (areaButton != null)
        {
            areaButton.onClick.Invoke();
        }
    }
}
