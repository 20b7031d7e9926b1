using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

// 新手引导界面：显示当前引导步骤，点击后结束此步骤
public class GuideView_ : MonoBehaviour
{
    public static GuideView_ Instance;
    public GuideData guideData;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        transform.SetParent(GameObject.FindGameObjectWithTag("UIRoot").transform, false);
        transform.Find("Button").GetComponent<Button>().onClick.AddListener(OnClickEnd);
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void OnClickEnd()
    {
        Destroy(gameObject);
        Singleton<XJEventManager>.Instance.PostNotification("GUIDE_EVENT_END", this, new GuideEvent(guideData));
    }
}
