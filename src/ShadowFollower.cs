/*
 * Keeps a sprite shadow at the parent character's x and z, fixed at the height the character had
 * when Start ran.
 */
using UnityEngine;

public class ShadowFollower : MonoBehaviour
{
    ZendaRa.StrategyGameKit.Character player;
    SpriteRenderer shadow;
    float groundY;
    public float hideHeight = 0.3f;

    void Start()
    {
        player = GetComponentInParent<ZendaRa.StrategyGameKit.Character>();
        shadow = GetComponent<SpriteRenderer>();
        groundY = player.transform.position.y;
    }

    void Update()
    {
        // 影子永远贴地
        shadow.transform.position = new Vector3(player.transform.position.x, groundY + 0.1f, player.transform.position.z);

        // 随着主角离地变透明
        float height = player.transform.position.y - groundY;
        // Alpha falls linearly with height. Example: height 0.15 with hideHeight 0.3 gives 0.5,
        // and at 0.3 or higher the alpha is zero or below.
        shadow.color = new Color(1, 1, 1, 1 - height / hideHeight);
    }
}
