using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ZendaRa
{
    public class HomeSceneManager : MonoBehaviour
    {

        public static HomeSceneManager Instance;

        public static EnterHomeSceneMode enterHomeSceneMode;

        void Awake()
        {
            Instance = this;
            ResourceManager.Instance.ClearPool();
        }

        void LoadEventSuccess(LoadEvenetType obj)
        {
            if (obj == LoadEvenetType.DO_NOTHING)
            {
                Init();
            }
            else if (obj == LoadEvenetType.NETWORK_TIMEOUT)
            {
            }
        }

        void OnDestroy()
        {
            Instance = null;
        }

        void Start()
        {
            Init();
        }

        public void Init()
        {
            GenerateBackGround();
            AddCharacterSelectObject();
           
            Singleton<ContextManager>.Instance.Clear();
            Singleton<UIManager>.Instance.Init();
            ResourceManager.Instance.ClearPool();
            Singleton<ContextManager>.Instance.Push(new global::HomeSceneMainMenuContext());
        }

        void OnEnable()
        {

            AudioManager.Instance.PlayMusic("homebg");
        }

        void OnDisable()
        {
            AudioManager.Instance.StopMusic();
        }

        private void AddCharacterSelectObject()
        {
            var obj = (Resources.Load("" + "Prefab/HomeScene/PlayerScroll")) as GameObject;
            GameObject scroll = UnityEngine.Object.Instantiate(obj);
            scroll.transform.localPosition = new Vector3(0, -1f, 0);
            scroll.transform.localScale = Vector3.one;
        }

        private void GenerateBackGround()
        {
            var obj = (Resources.Load("" + "Prefab/HomeScene/bg")) as GameObject;
            GameObject backGround = UnityEngine.Object.Instantiate(obj);
            backGround.transform.localPosition = new Vector3(0, 0, 0);
            backGround.transform.localScale = Vector3.one;
            backGround.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
            backGround.GetComponent<Canvas>().worldCamera = Camera.main;
            backGround.GetComponent<Canvas>().sortingLayerName = "Background";
        }
    }
}
