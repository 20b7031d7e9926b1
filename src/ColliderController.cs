/*
 * Manages a character's 2D colliders and rigidbody. Init must run first: it caches the Collider2D
 * components on this object and its active children, finds a Rigidbody2D, saves that body's mass
 * and then sets the mass to 100. Buffs and skills can then switch all the colliders on or off,
 * override the mass for a while, or make this object follow a Spine bone each frame. When a skill
 * collider of the matching team type enters the trigger, every LateUpdate paints the parent's mesh
 * materials blue. A trigger exit or a global SKILL_END event switches to painting them white.
 */
using Spine;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 碰撞盒管理类
/// </summary>
public class ColliderController : MonoBehaviour
{
    /// <summary>
    /// Set by Init. FollowBone_Start reads its animation bridge, so Init must run before it.
    /// </summary>
    private Character character;

    /// <summary>
    /// 所有carcollider
    /// </summary>
    private Collider2D[] colliderBoxArray;

    /// <summary>
    /// 角色自己的 RigidBody2D （区别于氢气球动态添加的RigidBody2D）
    /// </summary>
    public Rigidbody2D RigidBody2D;


    //敌人进入碰撞，变色相关
    private bool enemyChangeColor;

    /// <summary>
    /// Cleared only by a trigger enter, so while it is set LateUpdate repaints white every frame.
    /// </summary>
    private bool enemyRestoreColor;

    /// <summary>
    /// The blue branch of LateUpdate relies on a trigger enter having filled this array first.
    /// </summary>
    MeshRenderer[] meshRenderers;

    /// <summary>
    /// Tag that marks skill hit areas. Both trigger handlers check it before they read
    /// SkillController.
    /// </summary>
    private string skillCollider = "SkillCollider";

    /// <summary>
    /// Mass found in Init before it was forced to 100. ChangeMassScale restores this value, not
    /// 100.
    /// </summary>
    private float massCache;

    private Bone followBone;

    /// <summary>
    /// The listener follows the component's enabled state, so a disabled controller ignores
    /// SKILL_END.
    /// </summary>
    void OnEnable()
    {
        XJEventManager.Instance.AddListener("SKILL_END", OnSKillEnd);
    }

    void OnDisable()
    {
        XJEventManager.Instance.RemoveListener("SKILL_END", OnSKillEnd);
    }

    void OnSKillEnd(object sender, System.EventArgs e)
    {
        enemyRestoreColor = true;
    }


    public void Init(Character character)
    {
        this.character = character;

        // Gathered once, from this object and its active children. Colliders added later are not
        // switched by ShowAllColliders or HideAllColliders.
        colliderBoxArray = this.GetComponentsInChildren<Collider2D>();


        // Search order: the parent chain first (which includes this object), then this object,
        // then its children.
        RigidBody2D = GetComponentInParent<Rigidbody2D>();

        if (RigidBody2D == null)
        {
            RigidBody2D = GetComponent<Rigidbody2D>();
        }

        if (RigidBody2D == null)
        {
            RigidBody2D = GetComponentInChildren<Rigidbody2D>();
        }

        // When no rigidbody is found the mass is left alone. MassScale uses RigidBody2D without a
        // check, so it needs one to have been found.
        if (RigidBody2D != null)
        {
            massCache = RigidBody2D.mass;
            // Example: a body of mass 1 caches 1 and then runs at 100 until a MassScale timer
            // ends.
            RigidBody2D.mass = 100;
        }
    }

    /// <summary>
    /// Enables every cached collider, including any that were disabled before HideAllColliders ran.
    /// </summary>
    public void ShowAllColliders()
    {
        for (int i = 0; i < colliderBoxArray.Length; i++)
        {
            colliderBoxArray[i].enabled = true;
        }
    }

    /// <summary>
    /// 隐藏人物身上的所有碰撞盒，只有特殊打击能造成伤害（闪避无敌技能时使用）
    /// </summary>
    public void HideAllColliders()
    {
        for (int i = 0; i < colliderBoxArray.Length; i++)
        {
            colliderBoxArray[i].enabled = false;
        }
    }

    /// <summary>
    /// Each call starts its own coroutine. When calls overlap, the first one to finish restores the
    /// cached mass even while a later one is still running.
    /// </summary>
    public void MassScale(float mass, float time)
    {
        StartCoroutine(ChangeMassScale(mass, time));
    }

    /// <summary>
    /// 技能位移协程
    /// </summary>
    /// <param name="mass"></param>
    /// <param name="time"></param>
    /// <returns></returns>
    private IEnumerator ChangeMassScale(float mass, float time)
    {
        RigidBody2D.mass = mass;
        yield return Yielders.GetWaitForSeconds(time);
        RigidBody2D.mass = massCache;
    }

    /// <summary>
    /// Looks the bone up on the first skeleton animation. If the name is missing it throws a
    /// UnityException and no following starts.
    /// </summary>
    public void FollowBone_Start(string boneName)
    {
        followBone = character.AnimationBridge.SkeletonAnimation[0].skeleton.FindBone(boneName);

        if (followBone == null)
        {
            throw new UnityException("Bone : " + boneName + " Not Found in " + character.AnimationBridge.SkeletonAnimation[0].name);
        }

        // Started by name so that FollowBone_End can stop it with the same string.
        StartCoroutine("FollowBone");
    }

    public void FollowBone_End()
    {
        StopCoroutine("FollowBone");
    }

    /// <summary>
    /// Moves this object to the bone's world position every frame and never ends by itself.
    /// </summary>
    IEnumerator FollowBone()
    {
        while (true)
        {
            this.transform.position = followBone.GetWorldPosition(character.AnimationBridge.SkeletonAnimation[0].transform);
            yield return null;
        }
    }

    /// <summary>
    /// When SKILL_END sets the restore flag while the tint flag is still on, both branches run and
    /// white, painted second, wins.
    /// </summary>
    private void LateUpdate()
    {
        if (enemyChangeColor)
        {
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                for (int j = 0; j < meshRenderers[i].materials.Length; j++)
                {
                    // Renderer.materials gives per-renderer material instances, so the tint
                    // affects only this character's renderers.
                    meshRenderers[i].materials[j].color = Color.blue;
                }
            }
        }

        if (enemyRestoreColor)
        {
            // Fetched again here because SKILL_END can arrive before any trigger enter has filled
            // the array.
            meshRenderers = transform.parent.GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                for (int j = 0; j < meshRenderers[i].materials.Length; j++)
                {
                    meshRenderers[i].materials[j].color = Color.white;
                }
            }
        }
    }

    /// <summary>
    /// 2Dcollider Trigger函数
    /// </summary>
    /// <param name="collider2d"></param>
    private void OnTriggerEnter2D(Collider2D collider2d)
    {
        // Skill colliders aimed at opponents tint only objects on the Enemy layer. Any other tag
        // or team type falls through to the next check.
        if (collider2d.gameObject.CompareTag(skillCollider) && collider2d.transform.GetComponent<SkillController>().attackTeamType == AttackTeamType.ToAllOpponent)
        {
            if (this.gameObject.layer == LayerMask.NameToLayer("Enemy"))
            {
                // Takes every mesh renderer under the parent, so the whole character is tinted,
                // not just this collider's object.
                meshRenderers = transform.parent.GetComponentsInChildren<MeshRenderer>();
                enemyChangeColor = true;
                enemyRestoreColor = false;
            }
        }
        else if (collider2d.gameObject.CompareTag(skillCollider) && (collider2d.transform.GetComponent<SkillController>().attackTeamType == AttackTeamType.ToAllTeammate  ))
        {
            // Skill colliders aimed at teammates tint objects on the Player layer, using the same
            // flags and colour.
            if (this.gameObject.layer == LayerMask.NameToLayer("Player"))
            {
                meshRenderers = transform.parent.GetComponentsInChildren<MeshRenderer>();
                enemyChangeColor = true;
                enemyRestoreColor = false;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collider2d)
    {
        // An exit clears the tint for either team type without a layer check, so even an exit on a
        // non-matching layer starts the white repaint.
        if (collider2d.gameObject.CompareTag(skillCollider) && collider2d.transform.GetComponent<SkillController>().attackTeamType == AttackTeamType.ToAllOpponent)
        {
            enemyRestoreColor = true;
            enemyChangeColor = false;
        }
        else if (collider2d.gameObject.CompareTag(skillCollider) && collider2d.transform.GetComponent<SkillController>().attackTeamType == AttackTeamType.ToAllTeammate)
        {
            enemyRestoreColor = true;
            enemyChangeColor = false;
        }
    }
}
