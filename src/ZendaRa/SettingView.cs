/*
 * Runs a settings panel that toggles music and sound, starts the rating and email actions, and
 * closes itself. InitOnce runs Init, which resolves the controls under box_2 and draws both
 * toggles from AudioManager's current state. It then runs Register, which wires each button to its
 * handler. The toggle handlers flip the AudioManager flag, redraw that toggle and play the click
 * tone. Close pops the top context, and OnExit destroys the view.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using DG.Tweening;

namespace ZendaRa {
    public class SettingView : BaseView
    {
        private Button music;
        private Button sound;
        private Button rateUs;
        private Button suggestion;
        private Button close;

        private Text musicText;
        private Text soundText;
        private Text rateUsText;
        private Text suggestionText;
        private Text title;

        private GameObject titleImg;

        private Image soundOn;
        private Image soundOff;
        private Image musicOn;
        private Image musicOff;

        public SettingView()
        {
        }
        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            // Destroying on exit means nothing of this panel survives a pop, and its controls are
            // looked up again only by a new instance.
            Destroy(gameObject);
        }

        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
        }

        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
        }

        public override void InitOnce(BaseContext context)
        {
            base.InitOnce(context);

            // Init must run first, because Register adds listeners to the button fields that Init
            // assigns and those fields are still null before it.
            Init();
            Register();
        }

        private void Init()
        {
            // Each Find path must exist in the prefab; a missing child makes Find return null and
            // the GetComponent call throw.
            music = transform.Find("box_2/Button_music").GetComponent<Button>();
            musicText = transform.Find("box_2/Button_music/Text").GetComponent<Text>();
            sound = transform.Find("box_2/Button_sound").GetComponent<Button>();
            soundText = transform.Find("box_2/Button_sound/Text").GetComponent<Text>();
            rateUs = transform.Find("box_2/Button_rate").GetComponent<Button>();
            suggestion = transform.Find("box_2/Button_suggestion").GetComponent<Button>();
            close = transform.Find("box_2/Button_close").GetComponent<Button>();
            title = transform.Find("box_2/title").GetComponent<Text>();
            rateUsText = transform.Find("box_2/Button_rate/Text").GetComponent<Text>();
            suggestionText = transform.Find("box_2/Button_suggestion/Text").GetComponent<Text>();
            soundOn = transform.Find("box_2/Button_sound/soundOn").GetComponent<Image>();
            soundOff = transform.Find("box_2/Button_sound/soundOff").GetComponent<Image>();
            musicOn = transform.Find("box_2/Button_music/musicOn").GetComponent<Image>();
            musicOff = transform.Find("box_2/Button_music/musicOff").GetComponent<Image>();
            titleImg = transform.Find("box_2/title_img/Image").gameObject;

            // Draws both toggles from the current AudioManager state so the panel opens showing
            // the active settings.
            RefreshSoundStatus();
            RefreshMusicStatus();
        }

        private void Register()
        {
            music.onClick.AddListener(OnClickMusic);
            sound.onClick.AddListener(OnClickSound);
            rateUs.onClick.AddListener(OnClickRateUs);
            suggestion.onClick.AddListener(OnClickSuggestions);
            close.onClick.AddListener(OnClickReturnBack);
        }

        private void OnClickMusic()
        {
            // The flag is flipped before redrawing, so RefreshMusicStatus reads the new value.
            AudioManager.Instance.MusicStatus = !AudioManager.Instance.MusicStatus;
            RefreshMusicStatus();
            AudioManager.Instance.PlayTone("UI_Click");
        }

        private void OnClickSound()
        {
            AudioManager.Instance.SoundStatus = !AudioManager.Instance.SoundStatus;
            RefreshSoundStatus();

            // The click tone is played after the toggle, so it is issued under the new sound
            // setting.
            AudioManager.Instance.PlayTone("UI_Click");
        }

        private void OnClickRateUs()
        {
            AudioManager.Instance.PlayTone("UI_Click");

            Utility.RateUs();
        }

        private void OnClickSuggestions()
        {
            AudioManager.Instance.PlayTone("UI_Click");

            // The address comes from the plugin manager config held by ZendaRaData.
            Utility.SendEmail(ZendaRaData.Instance.pluginManagerConfig.developerEmail);
        }

        private void OnClickReturnBack()
        {
            AudioManager.Instance.PlayTone("UI_Click");
            // Closing only pops the top context; the view's own teardown happens in OnExit.
            Singleton<ContextManager>.Instance.Pop();
        }

        /// <summary>
        /// Exactly one of soundOn and soundOff is active after each call, and the label key follows
        /// the flag: true gives text 1031 and shows soundOn, while false gives 1032 and shows
        /// soundOff.
        /// </summary>
        private void RefreshSoundStatus()
        {
            if (AudioManager.Instance.SoundStatus)
            {
                soundText.text = LTLocalization.GetText("1031");
                soundOn.gameObject.SetActive(true);
                soundOff.gameObject.SetActive(false);
            }
            else
            {
                soundText.text = LTLocalization.GetText("1032");
                soundOn.gameObject.SetActive(false);
                soundOff.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Music follows the same pattern: true shows musicOn with key 1001, and false shows
        /// musicOff with key 1002.
        /// </summary>
        private void RefreshMusicStatus()
        {
            if (AudioManager.Instance.MusicStatus)
            {
                musicText.text = LTLocalization.GetText("1001");
                musicOn.gameObject.SetActive(true);
                musicOff.gameObject.SetActive(false);
            }
            else
            {
                musicText.text = LTLocalization.GetText("1002");
                musicOn.gameObject.SetActive(false);
                musicOff.gameObject.SetActive(true);
            }
        }
    }
}
