/*
 * Turns pointer input in the fight scene into either skill placement or horizontal panning. A
 * press whose first hit collider carries a CombatSkillItem selects that skill. While the button is
 * held, a collider object loaded from Resources serves as the preview and follows the pointer
 * according to the skill's attack type. Releasing the button posts SKILL_RELEASE and SKILL_END
 * through XJEventManager. A press that selects no skill instead lets a tracked touch drag
 * targetObj along x between the world limits. isSkillRelease blocks new previews after a release
 * until a SKILL_RELEASE_END event arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class SceneController : MonoBehaviour
{

    public static SceneController Instance;
    private void OnEnable()
    {
        // Instance and the event listener are set on enable and both cleared on disable, so they
        // exist only while this component is active.
        Instance = this;
        ZendaRa.Singleton<ZendaRa.XJEventManager>.Instance.AddListener("SKILL_RELEASE_END", OnSKillReleaseEnd);
    }
    private void OnDisable()
    {
        Instance = null;
        ZendaRa.Singleton<ZendaRa.XJEventManager>.Instance.RemoveListener("SKILL_RELEASE_END", OnSKillReleaseEnd);
    }

    public float worldLeftLimit;
    public Camera mainCamera;

    public float horizontalSpeed = 100;
    public float worldRightLimit = 20;
    /// <summary>
    /// -1 means no finger is being tracked for panning.
    /// </summary>
    private int touchFigherId = -1;
    public Transform targetObj;
    public float verticalSpeed = 1;

    /// <summary>
    /// Cleared when a skill is released and set back by OnSKillReleaseEnd; a new preview is only
    /// generated while it is true.
    /// </summary>
    public bool isSkillRelease = true;

    void OnSKillReleaseEnd(object sender, System.EventArgs e)
    {
        isSkillRelease = true;
    }
    private bool mousePressStatus = false;
    private CombatSkillItem skillInfo;
    private GameObject moveObject;
    /// <summary>
    /// lastTime, curTime and duration time the replay of the preview particles while the pointer is
    /// held.
    /// </summary>
    private float lastTime = 0;
    private float curTime;
    private float skillCdTime;
    private float duration;
    /// <summary>
    /// Set by AllowPreviewReplayAfter once the first preview's particle duration has passed; reset
    /// on every press and release.
    /// </summary>
    private bool allowPlay = false;
    private Vector3 targetPosition;
    private GameObject colliderObj;
    void Start()
    {
        lastTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mousePressStatus = true;
            // Each press clears the previous selection, so a press on empty space leaves skillInfo
            // null and the held pointer pans the view instead.
            if (skillInfo != null)
            {
                skillInfo = null;
            }

            Collider2D[] c2d = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition));
            if (c2d.Length > 0)
            {
                // Only the first overlapping collider is checked; if it has no CombatSkillItem,
                // skillInfo stays null.
                skillInfo = c2d[0].GetComponent<CombatSkillItem>();
                allowPlay = false;
            }

        }

        if (Input.GetMouseButtonUp(0))
        {
            mousePressStatus = false;
            // A release only matters when a preview exists; CanReleaseSkill rejects a drop over a
            // MagicArea collider, and SKILL_END is posted in both cases.
            if (moveObject != null && skillInfo != null)
            {
                if (CanReleaseSkill())
                {
                    string skillId = skillInfo.GetSkillId();
                    EventArgs arg = new MagicSkillEventArgs(skillId, targetPosition);
                    Singleton<XJEventManager>.Instance.PostNotification("SKILL_RELEASE", this, arg);
                    Singleton<XJEventManager>.Instance.PostNotification("SKILL_END", this, EventArgs.Empty);
                    // Blocks new previews until the SKILL_RELEASE_END event resets the flag.
                    isSkillRelease = false;
                }
                else
                {
                    Singleton<XJEventManager>.Instance.PostNotification("SKILL_END", this, EventArgs.Empty);
                }
                allowPlay = false;
                DestroyImmediate(moveObject, true);
                // The references are cleared so the next press creates a fresh collider and
                // preview.
                moveObject = null;
                DestroyImmediate(colliderObj, true);
                colliderObj = null;
            }
        }

        if (mousePressStatus)
        {
            if (CanReleaseSkill() && skillInfo != null && skillInfo.currentEnergyEnough)
            {
                // Once the first duration has elapsed, the preview is rebuilt every duration
                // seconds, e.g. a 1.5 s particle system is regenerated at about 1.5 s intervals
                // while the button is held.
                if (moveObject != null && allowPlay)
                {
                    curTime = Time.time;
                    if (curTime - lastTime >= duration)
                    {
                        RegenerateSkillPreview();
                        lastTime = curTime;
                    }
                }
                if (moveObject == null && isSkillRelease)
                {
                    GenerateGroundSkillEffect();
                    // moveObject is the loaded collider object, so its root must carry a
                    // ParticleSystem for this lookup.
                    duration = moveObject.GetComponent<ParticleSystem>().main.duration;
                    StartCoroutine(AllowPreviewReplayAfter(duration));
                }
            }
            if (skillInfo == null)
            {
                float distance = 0;
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch touch = Input.GetTouch(i);
                    switch (touch.phase)
                    {
                        case TouchPhase.Began:
                            // Only the first finger to begin a touch is tracked; later fingers are
                            // ignored until that finger ends.
                            if (touchFigherId < 0)
                            {
                                touchFigherId = touch.fingerId;
                            }
                            break;
                        case TouchPhase.Moved:
                            if (touchFigherId == touch.fingerId)
                            {
                                // Horizontal finger movement is scaled and inverted; for example,
                                // horizontalSpeed 100 and a 5-pixel drag to the right give
                                // distance 10 and move targetObj 10 units left.
                                distance = horizontalSpeed * touch.deltaPosition.x * 0.02f;
                                targetObj.transform.position += new Vector3(-distance, 0, 0);
                                // y and z are forced to 0 while x is clamped to the world limits.
                                targetObj.transform.position = new Vector3(Mathf.Clamp(targetObj.transform.position.x, worldLeftLimit, worldRightLimit), 0, 0);
                            }
                            break;
                        case TouchPhase.Ended:
                            if (touchFigherId == touch.fingerId)
                            {
                                touchFigherId = -1;
                            }
                            break;
                    }
                }
                // Screens with an aspect below 1.5 get one extra unit of range on each side.
                if (Utility.DeviceAspect<1.5f)
                {
                    targetObj.transform.position = new Vector3(Mathf.Clamp(targetObj.transform.position.x, worldLeftLimit - 1, worldRightLimit + 1), 0, 0);
                }
                else
                {
                    targetObj.transform.position = new Vector3(Mathf.Clamp(targetObj.transform.position.x, worldLeftLimit, worldRightLimit), 0, 0);
                }
            }
            else if (moveObject != null)
            {
                Vector2 offset = skillInfo.GetSkillOffset();
                // Three candidate points at depth 10: slide follows the pointer's x at height /
                // 3.5, ground is fixed at a quarter of the width and a third of the height, and
                // sky at a quarter of the width and 0.8 of the height; each then gets the skill
                // offset.
                Vector3 slidePosition = mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Screen.height / 3.5f, 10));
                Vector3 groundPosition = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width / 4, Screen.height / 3f, 10));
                Vector3 skyPosition = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width / 4, Screen.height * 0.8f, 10));
                slidePosition = new Vector3(slidePosition.x + offset.x, slidePosition.y + offset.y, slidePosition.z);
                // All three points keep the z of slidePosition.
                groundPosition = new Vector3(groundPosition.x + offset.x, groundPosition.y + offset.y, slidePosition.z);
                skyPosition = new Vector3(skyPosition.x + offset.x, skyPosition.y + offset.y, slidePosition.z);
                switch (skillInfo.GetSkillAttackType())
                {
                    case AttackType.GroundSlideable:
                        targetPosition = slidePosition;
                        moveObject.transform.position = slidePosition;
                        // The collider follows the point without the skill offset.
                        colliderObj.transform.position = mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Screen.height / 3.5f, 10));
                        break;
                    case AttackType.GroundNoSlideable:
                        targetPosition = groundPosition;
                        moveObject.transform.position = groundPosition;
                        colliderObj.transform.position = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width / 4, Screen.height / 3f, 10));
                        break;
                    case AttackType.GroundAndSkyNoSlideable:
                        // Above 60% of the screen height the sky point is used; on a 1080-pixel
                        // screen, a pointer above y = 648 targets the sky point at y = 864.
                        if (Input.mousePosition.y > Screen.height * 0.6f)
                        {
                            targetPosition = skyPosition;
                            moveObject.transform.position = skyPosition;
                            colliderObj.transform.position = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width / 4, Screen.height * 0.8f, 10));
                        }
                        else
                        {
                            targetPosition = groundPosition;
                            moveObject.transform.position = groundPosition;
                            colliderObj.transform.position = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width / 4, Screen.height / 3, 10));
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Returns false only when the first or second collider under the pointer is tagged MagicArea;
    /// with no hits, or with the tag only at index 2 or later, it returns true.
    /// </summary>
    private bool CanReleaseSkill()
    {
        Collider2D[] c2d = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        if (c2d.Length == 1)
        {
            if (c2d[0].tag == "MagicArea")
            {
                return false;
            }
            return true;
        }
        else if (c2d.Length > 1)
        {
            if (c2d[0].tag == "MagicArea" || c2d[1].tag == "MagicArea")
            {
                return false;
            }
            return true;
        }
        return true;
    }

    /// <summary>
    /// Destroys the current preview and rebuilds it on the sky or ground side, using the same 60%
    /// height split as the drag code.
    /// </summary>
    private void RegenerateSkillPreview()
    {
        Destroy(moveObject);
        if (Input.mousePosition.y > Screen.height * 0.6f)
        {
            GenerateSkySkillEffect();
        }
        else
        {
            GenerateGroundSkillEffect();
        }
    }

    /// <summary>
    /// Creates the collider object from the "View/Common/skillcollider" resource only when none
    /// exists. It rotates the object by the skill angle around z, sizes and offsets its
    /// BoxCollider2D, and records the team type through SkillController.Init. targetPosition is set
    /// to the point before the skill offset is added.
    /// </summary>
    private void GenerateGroundSkillEffect()
    {
        Vector2 offset = skillInfo.GetSkillOffset();
        Vector2 colliderSize = skillInfo.GetSkillColliderSize();
        Vector2 colliderOffset = skillInfo.GetSkillColliderOffset();
        float skillAngle = skillInfo.GetSkillColliderAngle();
        Vector3 previewPosition = mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Screen.height / 3.5f, 10));
        targetPosition = previewPosition;
        previewPosition = new Vector3(previewPosition.x + offset.x, previewPosition.y + offset.y, previewPosition.z);
        skillInfo.GetSkillId();
        string colliderPath = "View/Common/skillcollider";
        if (colliderObj == null)
        {
            GameObject colliderRes = Resources.Load(colliderPath) as GameObject;
            colliderObj = Instantiate(colliderRes);
            colliderObj.transform.position = mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x + colliderOffset.x, Screen.height / 3.5f + colliderOffset.y, 10));
            Quaternion o = Quaternion.identity;
            o.eulerAngles = new Vector3(0, 0, skillAngle);
            colliderObj.transform.rotation = o;
            colliderObj.GetComponent<SkillController>().Init(skillInfo.GetSkillAttackTeamType());
            colliderObj.GetComponent<BoxCollider2D>().size = colliderSize;
            colliderObj.GetComponent<BoxCollider2D>().offset = colliderOffset;
        }
        //预览特效没有赋给 moveObject，以技能碰撞框（带预览粒子）兼作预览
        moveObject = colliderObj;
    }

    /// <summary>
    /// Same steps as GenerateGroundSkillEffect, but the point sits at 0.8 of the screen height.
    /// </summary>
    private void GenerateSkySkillEffect()
    {
        Vector2 offset = skillInfo.GetSkillOffset();
        Vector2 colliderSize = skillInfo.GetSkillColliderSize();
        Vector2 colliderOffset = skillInfo.GetSkillColliderOffset();
        float skillAngle = skillInfo.GetSkillColliderAngle();
        Vector3 previewPosition = mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Screen.height * 0.8f, 10));
        targetPosition = previewPosition;
        previewPosition = new Vector3(previewPosition.x + offset.x, previewPosition.y + offset.y, previewPosition.z);
        skillInfo.GetSkillId();
        string colliderPath = "View/Common/skillcollider";
        if (colliderObj == null)
        {
            GameObject colliderRes = Resources.Load(colliderPath) as GameObject;
            colliderObj = Instantiate(colliderRes);
            colliderObj.transform.position = mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x + colliderOffset.x, Screen.height * 0.8f + colliderOffset.y, 10));
            Quaternion o = Quaternion.identity;
            o.eulerAngles = new Vector3(0, 0, skillAngle);
            colliderObj.transform.rotation = o;
            colliderObj.GetComponent<SkillController>().Init(skillInfo.GetSkillAttackTeamType());
            colliderObj.GetComponent<BoxCollider2D>().size = colliderSize;
            colliderObj.GetComponent<BoxCollider2D>().offset = colliderOffset;
        }
        //预览特效没有赋给 moveObject，以技能碰撞框（带预览粒子）兼作预览
        moveObject = colliderObj;
    }

    /// <summary>
    /// The duration parameter shadows the field of the same name; the coroutine only flips
    /// allowPlay after waiting.
    /// </summary>
    IEnumerator AllowPreviewReplayAfter(float duration)
    {
        yield return Yielders.GetWaitForSeconds(duration);
        allowPlay = true;
    }
}
