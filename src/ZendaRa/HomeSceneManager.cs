/*
 * Controls the home scene. Awake publishes this object as the static Instance and clears the
 * resource pool. Start then calls Init, which spawns the background canvas and the player scroll,
 * resets the context stack and UI manager, clears the pool again and pushes the main menu context.
 * Home music plays while the object is enabled and stops when it is disabled, and OnDestroy clears
 * Instance.
 */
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

        void LoadEventSuccess(LoadEvenetType eventType)
        {
            // Only DO_NOTHING triggers Init; NETWORK_TIMEOUT does nothing.
            if (eventType == LoadEvenetType.DO_NOTHING)
            {
                Init();
            }
            else if (eventType == LoadEvenetType.NETWORK_TIMEOUT)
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
            // The background and player scroll are spawned before the context stack is cleared, so
            // they stay independent of the menu contexts.
            GenerateBackGround();
            AddCharacterSelectObject();
           
            // Clearing before UIManager.Init and the push leaves the main menu as the only
            // context.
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
            var prefab = (Resources.Load("Prefab/HomeScene/PlayerScroll")) as GameObject;
            GameObject scroll = UnityEngine.Object.Instantiate(prefab);
            // The scroll is left unparented, 1 unit below the origin.
            scroll.transform.localPosition = new Vector3(0, -1f, 0);
            scroll.transform.localScale = Vector3.one;
        }

        private void GenerateBackGround()
        {
            var prefab = (Resources.Load("Prefab/HomeScene/bg")) as GameObject;
            GameObject backGround = UnityEngine.Object.Instantiate(prefab);
            backGround.transform.localPosition = new Vector3(0, 0, 0);
            backGround.transform.localScale = Vector3.one;
            // Binds the canvas to the main camera on the Background sorting layer. This needs a
            // camera tagged MainCamera, because Camera.main is null without one.
            backGround.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
            backGround.GetComponent<Canvas>().worldCamera = Camera.main;
            backGround.GetComponent<Canvas>().sortingLayerName = "Background";
        }
    }
}
