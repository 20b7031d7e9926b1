/*
 * Turns on-screen buttons into input for the main player's PlayerInput. The normal button, the
 * jump button and one spawned skill button per entry in the fight candidate list each set a
 * ButtonState.DOWN flag on that component. Start must run after FightSceneManager has a
 * MainPlayer, because it caches that player's PlayerInput.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttackButtonControl : ZendaRa.StrategyGameKit.BaseInput {
    private Button normalBtn;
    private Button jumpBtn;
    private PlayerInput pi;
    private Transform parentTran;
    void Start()
    {
        // Expects child objects named normal, jump and skill under this transform. A missing one
        // throws here.
        normalBtn = transform.Find("normal").GetComponent<Button>();
        jumpBtn = transform.Find("jump").GetComponent<Button>();
        parentTran = transform.Find("skill").transform;
        pi= FightSceneManager.Instance.MainPlayer.GetComponent<PlayerInput>();
        var skillList= ZendaRa.StrategyGameKit.StrategyGameData.Instance.fightCandidateConfig.FightMagiCandidateList;
        for (int i = 0; i < skillList.Count; i++)
        {
            var prefab = Resources.Load("View/Common/CombatSkill") as GameObject;
            var item = Instantiate<GameObject>(prefab);
            item.transform.SetParent(parentTran);
            item.transform.localScale = Vector3.one;
            // Items are laid out in a row 140 units apart, starting 60 from the left: index 0 sits
            // at x=60, 1 at 200 and 2 at 340.
            item.GetComponent<RectTransform>().anchoredPosition = new Vector3(i * 140+60, 0, 0);
            // Each item is given its index, so the shared click callback can tell which skill slot
            // was pressed.
            item.GetComponent<ZendaRa.CombatPlayerItem>().Init(i,OnClickSkillButton);
        }

        normalBtn.onClick.AddListener(OnClickNormalButton);
        jumpBtn.onClick.AddListener(OnClickJumpButton);
    }

    private void OnClickJumpButton()
    {
        pi.JumpButton = ZendaRa.StrategyGameKit.ButtonState.DOWN;
    }

    private void OnClickNormalButton()
    {
        pi.ActionButton = ZendaRa.StrategyGameKit.ButtonState.DOWN;
    }

    /// <summary>
    /// 技能按钮
    /// </summary>
    /// <param name="index"></param>
    private void OnClickSkillButton(int index)
    {
        ZendaRa.AudioManager.Instance.PlayTone("UI_Click");
        // Only indexes 0 to 2 map to skill flags. A click from a fourth or later spawned item
        // plays the sound but sets no flag.
        switch (index)
        {
            case 0:
                pi.Skill1Button = ZendaRa.StrategyGameKit.ButtonState.DOWN;
                break;
            case 1:
                pi.Skill2Button = ZendaRa.StrategyGameKit.ButtonState.DOWN;
                break;
            case 2:
                pi.Skill3Button = ZendaRa.StrategyGameKit.ButtonState.DOWN;
                break;
        }
    }
}
