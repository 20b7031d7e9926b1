using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base of the scene transitions. Start keeps the object across the load and runs DoTransition:
/// the Out phase (Process each frame until it returns false), loading screenId, the In phase, then
/// OnExitTRansition and the object's destruction. Phases run on unscaled time, so a paused game
/// still changes scene.
/// </summary>
public abstract class SMTransition : MonoBehaviour
{
    [HideInInspector]
    public string screenId;

    protected SMTransitionState state = SMTransitionState.Out;

    // 转场期间的遮罩，退出转场时由子类销毁
    protected GameObject mask;

    protected virtual void Start()
    {
        DontDestroyOnLoad(gameObject);
        StartCoroutine(DoTransition());
    }

    protected virtual IEnumerator DoTransition()
    {
        state = SMTransitionState.Out;
        Prepare();
        float elapsedTime = 0;
        while (Process(elapsedTime))
        {
            yield return null;
            elapsedTime += Time.unscaledDeltaTime;
        }

        state = SMTransitionState.Hold;
        SceneManager.LoadScene(screenId);
        yield return null;

        state = SMTransitionState.In;
        Prepare();
        elapsedTime = 0;
        while (Process(elapsedTime))
        {
            yield return null;
            elapsedTime += Time.unscaledDeltaTime;
        }

        OnExitTRansition();
        Destroy(gameObject);
    }

    protected virtual void Prepare()
    {
    }

    protected virtual bool Process(float elapsedTime)
    {
        return false;
    }

    public virtual void OnExitTRansition()
    {
    }
}
