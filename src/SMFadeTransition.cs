/*
 * Runs a timed fade between scenes while cycling animated "Loading" text. Awake finds the text,
 * image and camera under this object and picks one of the numbered loading sprites. Process turns
 * elapsed time into smoothed progress and counts it backwards in the In phase. Preparing the Out
 * phase fades the image in and starts the dot loop, and leaving the transition destroys mask.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

[AddComponentMenu("Scripts/SceneManager/Fade Transition"),]
public class SMFadeTransition : SMTransition
{
    public static SMFadeTransition Instance;
	public float duration = 1.0f;
	private float progress;
    private Text loadText;
    private Image image;
    private Camera camera;

    private void Awake()
    {
        loadText = transform.Find("Canvas/Text").GetComponent<Text>();
        image = transform.Find("Canvas/Image").GetComponent<Image>();
        // Random.Range with ints excludes the upper bound, so this loads loading1 through
        // loading4.
        image.sprite = Resources.Load<Sprite>("Texture/LoadingPic/loading" + Random.Range(1, 5));
        camera = transform.Find("Camera").GetComponent<Camera>();
    }

    protected override bool Process(float elapsedTime)
	{
		float timeToUse = elapsedTime;

		if(this.state == SMTransitionState.In)
		{
			// In the In phase time runs backwards: with duration 1 and 0.25 s elapsed, timeToUse
			// is 0.75, so progress falls toward 0 instead of rising.
			timeToUse = this.duration - timeToUse;
		}
	
		this.progress = SMTransitionUtils.SmoothProgress(0f, this.duration, timeToUse);
       
		// Returns false once elapsedTime reaches duration, which marks this phase as finished.
		return elapsedTime < this.duration;
	}

	protected override void Prepare()
	{
		base.Prepare();
		if(this.state == SMTransitionState.Out)
		{
            image.DOFade(1, duration);
            StartCoroutine(ShowOneDot());
		}
		else if(this.state == SMTransitionState.In)
		{
            
        }
	}
    /// <summary>
    /// ShowOneDot, ShowTwoDots and ShowThreeDots each wait 0.2 s, set one dot step and start the
    /// next, so the text repeats every 0.6 s and the loop has no end condition of its own.
    /// </summary>
    IEnumerator ShowOneDot()
    {
        yield return new WaitForSeconds(.2f);
        loadText.text = "Loading .";
        StartCoroutine(ShowTwoDots());
    }
    IEnumerator ShowTwoDots()
    {
        yield return new WaitForSeconds(.2f);
        loadText.text = "Loading . .";
        StartCoroutine(ShowThreeDots());
    }
    IEnumerator ShowThreeDots()
    {
        yield return new WaitForSeconds(.2f);
        loadText.text = "Loading . . .";
        StartCoroutine(ShowOneDot());
    }
    IEnumerator CloseDescribe()
    {
        yield return new WaitForSeconds(.5f);
        loadText.gameObject.SetActive(false);
    }
    public override void OnExitTRansition()
    {
        base.OnExitTRansition();
        Destroy(mask);
    }
}
