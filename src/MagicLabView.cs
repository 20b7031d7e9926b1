/*
 * Magic lab screen. It shows a grid of character 1000's magic skills and, for the selected skill,
 * its texts and the gold, ad and diamond buttons that unlock or upgrade it. InitOnce runs
 * GetComponents, which finds the widgets and loads the sorted skill list and icons, then Register,
 * which clones one grid button per skill, then UpdateUI. currentSkillIndex indexes attackDataList,
 * icons_List, buttonsGameObj and skillsButtons, which are built in the same order and must stay
 * aligned. The unlock and upgrade callbacks change the skill data and call UpdateUI again.
 */
using System.Collections.Generic;
using System;
using ZendaRa;
using ZendaRa.StrategyGameKit;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MagicLabView : BaseView
{
    #region 属性

    #region 测试属性

    /// <summary>
    /// 是否使用文本索引显示文本
    /// </summary>
    public bool TestText;

    /// <summary>
    /// 显示所需数量的图标
    /// </summary>
    private GameObject iconForGold;

    /// <summary>
    /// 显示所需数量的图标
    /// </summary>
    private GameObject iconForDiamond;

    /// <summary>
    /// 显示所需数量的图标
    /// </summary>
    private GameObject iconForAds;



    #endregion

    /// <summary>
    /// 包含所有魔法技能图标的根的Transform
    /// </summary>
    public Transform skillsRootTransform;

    /// <summary>
    /// 魔法技能数据的合集
    /// </summary>
    public List<AttackData> attackDataList = new List<AttackData>();
    /// <summary>
    /// 魔法技能按钮的模板及其生成的副本
    /// </summary>
    public List<GameObject> buttonsGameObj = new List<GameObject>();

    /// <summary>
    /// 魔法技能的图标
    /// </summary>
    public List<Sprite> icons_List = new List<Sprite>();

    /// <summary>
    /// 列表中所有的魔法技能按钮
    /// </summary>
    public List<Button> skillsButtons = new List<Button>();

    /// <summary>
    /// 当前魔法技能的详细数据
    /// </summary>
    public AttackData attackData;

    /// <summary>
    /// 当前的魔法技能等级的详细数据
    /// </summary>
    public SkillLevelData skillLevelData;

    /// <summary>
    /// 用于显示魔法技能名称的Transform
    /// </summary>
    public Transform skillNameTrans;

    /// <summary>
    /// 用于显示魔法技能当前等级的Transform
    /// </summary>
    public Transform currentLevelTrans;

    /// <summary>
    /// 用于显示魔法技能消耗能量的Transform
    /// </summary>
    public Transform energyCostTrans;

    /// <summary>
    /// 用于显示魔法技能当前等级的释放效果
    /// </summary>
    public Transform currentLevelDescriptionTrans;

    /// <summary>
    /// 用于显示魔法技能下一级的释放效果
    /// </summary>
    public Transform nextLevelDescriptionTrans;

    /// <summary>
    /// 用于显示魔法技能的描述
    /// </summary>
    public Transform skillEffectDescriptionTrans;
    /// <summary>
    /// 金币支付面板
    /// </summary>
    public GameObject goldPay;
    /// <summary>
    /// 广告支付面板
    /// </summary>
    public GameObject adsPay;
    /// <summary>
    /// 钻石支付面板
    /// </summary>
    public GameObject diamondPay;

    /// <summary>
    /// 用来显示金币所需数值的Text
    /// </summary>
    public Text countForGold;

    /// <summary>
    /// 用来显示广告所需数值的Text
    /// </summary>
    public Text countForAds;

    /// <summary>
    /// 用来显示钻石所需数值的Text
    /// </summary>
    public Text countForDiamond;

    /// <summary>
    /// 当前魔法技能图标
    /// </summary>
    private Sprite imageForCurrentSkill;

    /// <summary>
    /// 背景
    /// </summary>
    public Sprite backGround;

    /// <summary>
    /// 用于显示当前选择的魔法技能图标的Image
    /// </summary>
    private Image iconForCurrentSkill;

    /// <summary>
    /// 用于控制魔法技能升级操作的按钮
    /// </summary>
    public Button confirmForGold;

    /// <summary>
    /// 用于触发观看广告以升级魔法的技能的按钮
    /// </summary>
    public Button confirmForAds;

    /// <summary>
    /// 用于消耗钻石升级或解锁魔法技能的按钮
    /// </summary>
    public Button confirmForDiamond;

    /// <summary>
    /// 退出按钮
    /// </summary>
    private Button close;

    /// <summary>
    /// 用于脚本存储按钮
    /// </summary>
    public ButtonCoin btn_coinUpgrade;

    /// <summary>
    /// 用于脚本存储按钮
    /// </summary>
    public ButtonAds btn_adsUpgrade;

    /// <summary>
    /// 用于脚本存储按钮
    /// </summary>
    public ButtonDiamond btn_diamondUpgrade;
    /// <summary>
    /// These are the label objects under each Confirm button. XJTextChange sets their text keys
    /// after every refresh.
    /// </summary>
    private GameObject buttonTextForDiamond;
    private GameObject buttonTextForGold;
    private GameObject buttonTextForAds;

    #endregion

    #region 字段

    /// <summary>
    /// 当前按钮是否是满级
    /// </summary>
    private bool currentSkillIsMaxLevel;

    /// <summary>
    /// 当前观看的魔法技能的Index
    /// </summary>
    private int currentSkillIndex;

    /// <summary>
    /// 当前魔法技能升级按钮的金币需求量
    /// </summary>
    private int currentGoldCost;

    /// <summary>
    /// 当前魔法技能升级按钮的钻石需求量
    /// </summary>
    private int currentDiamondCost;

    /// <summary>
    /// 当前魔法技能升级按钮的广告需求量
    /// </summary>
    private int currentVideoCost;

    /// <summary>
    /// 当前魔法技能的当前等级描述
    /// </summary>
    private string currentLevelDescription;

    /// <summary>
    /// 当前魔法技能的下一等级描述
    /// </summary>
    private string nextLevelDescription;

    /// <summary>
    /// 当前的魔法技能等级
    /// </summary>
    private int currentSkillLevel;

    /// <summary>
    /// 当前魔法技能是否解锁
    /// </summary>
    private bool isCurrentSkillUnlock;

    /// <summary>
    /// 魔法技能效果描述的索引
    /// </summary>
    private string skillEffectDescriptionKey;

    /// <summary>
    /// 当前魔法技能可释放消耗能量值
    /// </summary>
    private float currentEnergyCost;

    /// <summary>
    /// 用来显示当前魔法技能的名称索引
    /// </summary>
    private string curretnSkillNameKey;

    /// <summary>
    /// 当前魔法技能的ID
    /// </summary>
    private int currentSkillID;


    #endregion
    private int skills = 15;
    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        // Order matters: Register reads attackDataList and icons_List, which GetComponents fills,
        // and UpdateUI needs both the widgets and the buttons.
        GetComponents();
        Register();

        // currentSkillIndex is still 0 here, so the first sorted skill is shown, matching the
        // selection frame that Register turns on.
        UpdateUI();
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        // Entering and exiting only toggle the object active, whereas OnClickClose destroys it.
        gameObject.SetActive(true);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);

        gameObject.SetActive(false);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
    }

    #region 自定义方法

    /// <summary>
    /// 用来整合UI的更新
    /// </summary>
    private void UpdateUI()
    {
        // LoadProperties must come first. It fills the fields UpdateText reads, and through
        // UnlockDetermination it sets whether the next-level description is active, which
        // UpdateText checks.
        LoadProperties();
        UpdateText();

    }
    /// <summary>
    /// 更改按钮的图片
    /// </summary>
    private void ChangeButtonIcon()
    {
        // SpriteDataLoad fills icons_List in attackDataList order, so the same index gives the
        // current skill's sprite.
        imageForCurrentSkill = icons_List[currentSkillIndex];
    }
    /// <summary>
    /// 整合所有文本的变化
    /// </summary>
    private void UpdateText()
    {
        skillNameTrans.gameObject.SetActive(true);
        // With TestText set, the stored name and description strings are used as numeric text keys
        // and parsed with int.Parse, which throws on a non-numeric value. Without it, the same
        // strings are shown as they are.
        if (TestText)
        {
            skillNameTrans.GetComponent<XJText>().textKey = int.Parse(curretnSkillNameKey);
            skillNameTrans.GetComponent<XJText>().SetValue();
            // The level label's key comes from levelToLevelKeys. For example, an unlocked skill at
            // level 3 gives key 1042.
            currentLevelTrans.GetComponent<XJText>().textKey = levelToLevelKeys(currentSkillLevel);
            currentLevelTrans.GetComponent<XJText>().SetValue();
            energyCostTrans.GetComponent<Text>().text = currentEnergyCost.ToString();
            currentLevelDescriptionTrans.GetComponent<XJText>().textKey = int.Parse(currentLevelDescription);
            currentLevelDescriptionTrans.GetComponent<XJText>().SetValue();
            // The next-level text is refreshed only while its object is active. LevelDetermination
            // and the locked branch of UnlockDetermination hide it, and in those cases
            // nextLevelDescription is not reassigned.
            if (nextLevelDescriptionTrans.gameObject.activeSelf)
            {
                nextLevelDescriptionTrans.GetComponent<XJText>().textKey = int.Parse(nextLevelDescription);
                nextLevelDescriptionTrans.GetComponent<XJText>().SetValue();
            }
            skillEffectDescriptionTrans.GetComponent<XJText>().textKey = int.Parse(skillEffectDescriptionKey);
            skillEffectDescriptionTrans.GetComponent<XJText>().SetValue();
        }
        else
        {
            skillNameTrans.GetComponent<Text>().text = curretnSkillNameKey;
            energyCostTrans.GetComponent<Text>().text = currentEnergyCost.ToString();
            currentLevelDescriptionTrans.GetComponent<Text>().text = currentLevelDescription;
            nextLevelDescriptionTrans.GetComponent<Text>().text = nextLevelDescription;
            skillEffectDescriptionTrans.GetComponent<Text>().text = skillEffectDescriptionKey;
        }
        // The icon and the button labels are updated on both text paths.
        iconForCurrentSkill.sprite = imageForCurrentSkill;
        XJTextChange();



    }
    /// <summary>
    /// 储存需要基础数据
    /// </summary>
    private void LoadProperties()
    {
        // skillLevelData is null while Level is 0, because GetSkillLevelData returns null in that
        // case.
        attackData = GetAttackData();
        skillLevelData = GetSkillLevelData(attackData, true);

        curretnSkillNameKey = attackData.name;
        isCurrentSkillUnlock = attackData.Unlock;
        skillEffectDescriptionKey = attackData.description;
        currentSkillLevel = attackData.Level;
        // The energy cost shown is the skill's CDMax value.
        currentEnergyCost = attackData.CDMax;
        // int.Parse throws if the skill ID is not numeric. SuccessUpgrade reuses this integer to
        // build skillLevelId.
        currentSkillID = int.Parse(attackData.id);
        ChangeButtonIcon();
        // Must follow the reads above. UnlockDetermination uses attackData and
        // isCurrentSkillUnlock to pick costs and descriptions, then calls _PayMode.
        UnlockDetermination(isCurrentSkillUnlock);
    }
    /// <summary>
    /// 用来判断是否锁定
    /// </summary>
    /// <param name="active">是否已解锁</param>
    private void UnlockDetermination(bool active)
    {
        // Three cases: unlocked at max level, unlocked with a next level, and locked. Each one
        // sets the level description, which counters and icons are visible and, through
        // LevelDetermination or directly, whether the confirm buttons are interactable.
        if (active)
        {
            currentSkillIsMaxLevel = LevelDetermination();
            if (currentSkillIsMaxLevel)
            {
                // At max level no costs are read, so the cost fields keep their previous values,
                // and _PayMode shows only the gold panel.
                currentLevelDescription = skillLevelData.describe;
                if (TestText)
                {

                }
                else
                {
                    confirmForGold.GetComponentInChildren<Text>().text = "Max";
                    confirmForAds.GetComponentInChildren<Text>().text = "Max";
                    confirmForDiamond.GetComponentInChildren<Text>().text = "Max";
                }
                countForGold.gameObject.SetActive(false);
                countForAds.gameObject.SetActive(false);
                countForDiamond.gameObject.SetActive(false);
                iconForDiamond.gameObject.SetActive(false);
                iconForAds.gameObject.SetActive(false);
                iconForGold.gameObject.SetActive(false);
            }
            else
            {
                // At Level 0 there is no current-level entry (skillLevelData is null), so the
                // skill's own skillDescription is shown as the current level text.
                if (attackData.Level == 0)
                {
                    currentLevelDescription = attackData.skillDescription;
                }
                else
                {
                    currentLevelDescription = skillLevelData.describe;
                }
                // Costs and the next-level text come from the Level + 2 entry, which
                // LevelDetermination has just found. For example, skill "3001" at Level 2 reads
                // "300104".
                currentGoldCost = GetSkillLevelData(attackData, false).goldNeed;
                currentDiamondCost = GetSkillLevelData(attackData, false).diamondNeed;
                currentVideoCost = GetSkillLevelData(attackData, false).adsNeed;
                nextLevelDescription = GetSkillLevelData(attackData, false).describe;
                countForGold.gameObject.SetActive(true);
                countForAds.gameObject.SetActive(true);
                countForDiamond.gameObject.SetActive(true);
                iconForDiamond.gameObject.SetActive(true);
                iconForAds.gameObject.SetActive(true);
                iconForGold.gameObject.SetActive(true);
            }
        }
        else
        {
            currentSkillIsMaxLevel = false;
            // A locked skill takes its unlock prices from zendaRaObject, not from the level table,
            // and all three of its buttons are made interactable.
            currentGoldCost = attackData.zendaRaObject.goldNeed;
            currentDiamondCost = attackData.zendaRaObject.diamondNeed;
            currentVideoCost = attackData.zendaRaObject.adsNeed;
            currentLevelDescription = attackData.skillDescription;
            nextLevelDescriptionTrans.gameObject.SetActive(false);
            confirmForGold.interactable = true;
            confirmForAds.interactable = true;
            confirmForDiamond.interactable = true;
            if (TestText)
            {

            }
            else
            {
                confirmForGold.GetComponentInChildren<Text>().text = "Unlock";
                confirmForAds.GetComponentInChildren<Text>().text = "Unlock";
                confirmForDiamond.GetComponentInChildren<Text>().text = "Unlock";
            }
            countForGold.gameObject.SetActive(true);
            countForAds.gameObject.SetActive(true);
            countForDiamond.gameObject.SetActive(true);
            iconForDiamond.gameObject.SetActive(true);
            iconForAds.gameObject.SetActive(true);
            iconForGold.gameObject.SetActive(true);

        }
        // Runs after the costs and currentSkillIsMaxLevel are set, because it decides panel
        // visibility from them.
        _PayMode();
    }
    /// <summary>
    /// 添加脚本
    /// </summary>
    /// <param name="kind">添加类型
    /// 金币
    /// 广告
    /// 钻石</param>
    private void ChangeEvent(int kind)
    {
        // 0 selects the gold button, 1 the ad button, and any other value the diamond button.
        switch (kind)
        {
            case 0:
                AddScript(btn_coinUpgrade);
                break;
            case 1:
                AddScript(btn_adsUpgrade);
                break;
            default:
                AddScript(btn_diamondUpgrade);
                break;
        }
    }
    /// <summary>
    /// 判断当前选择的魔法技能的等级
    /// </summary>
    /// <returns>是否已满级</returns>
    private bool LevelDetermination()
    {
        // The skill is at max level when the table has no entry for IDAssemble(id, Level + 2). For
        // example, skill "3001" at Level 8 is max if "300110" is missing.
        if (!StrategyGameData.Instance.skillLevelConfig.SkillLevelDataDictionary.ContainsKey(IDAssemble(attackData.id, attackData.Level + 2)))
        {
            confirmForGold.interactable = false;
            confirmForAds.interactable = false;
            confirmForDiamond.interactable = false;
            nextLevelDescriptionTrans.gameObject.SetActive(false);
            return true;
        }
        else
        {
            nextLevelDescriptionTrans.gameObject.SetActive(true);
            confirmForGold.interactable = true;
            confirmForAds.interactable = true;
            confirmForDiamond.interactable = true;
            return false;
        }
    }
    /// <summary>
    /// 用于修改可以操作的按钮
    /// </summary>
    public void _PayMode()
    {
        // At max level only the gold panel stays visible, with its button already disabled by
        // LevelDetermination, and no button script is set up again.
        if (currentSkillIsMaxLevel)
        {
            diamondPay.gameObject.SetActive(false);
            adsPay.gameObject.SetActive(false);
            goldPay.gameObject.SetActive(true);
            Debugx.Log("MaxLevel");
        }
        else
        {
            // Each currency panel is shown only when its cost is above zero, and only shown panels
            // get their button script set up. For example, gold 500, ads 0 and diamond 20 shows
            // the gold and diamond panels and hides the ad panel.
            if (currentGoldCost > 0)
            {
                goldPay.SetActive(true);
                ChangeEvent(0);
            }
            else
            {
                goldPay.SetActive(false);
            }
            if (currentVideoCost > 0)
            {
                adsPay.SetActive(true);
                ChangeEvent(1);
            }
            else
            {
                adsPay.SetActive(false);
            }
            if (currentDiamondCost > 0)
            {
                diamondPay.SetActive(true);
                ChangeEvent(2);
            }
            else
            {
                diamondPay.SetActive(false);
            }
        }
    }

    private void AddScript(ButtonCoin script)
    {
        // An unlocked skill's button gets level data and SuccessUpgrade as its callback, and a
        // locked skill's button gets zendaRaObject and SuccessUnlock. The ad and diamond overloads
        // below make the same choice.
        if (isCurrentSkillUnlock)
        {
            if (currentSkillIsMaxLevel)
            {
                script.Init(GetSkillLevelData(attackData, true), SuccessUpgrade, currentSkillIsMaxLevel);
            }
            else
            {
                script.Init(GetSkillLevelData(attackData, false), SuccessUpgrade, currentSkillIsMaxLevel);
            }
        }
        else
        {
            // GetAttackData returns the same entry as attackData, since both read
            // currentSkillIndex.
            script.Init(GetAttackData().zendaRaObject, SuccessUnlock, false);
        }
    }
    private void AddScript(ButtonDiamond script)
    {
        if (isCurrentSkillUnlock)
        {
            if (currentSkillIsMaxLevel)
            {
                script.Init(GetSkillLevelData(attackData, true), SuccessUpgrade, currentSkillIsMaxLevel);
            }
            else
            {
                script.Init(GetSkillLevelData(attackData, false), SuccessUpgrade, currentSkillIsMaxLevel);
            }
        }
        else
        {
            script.Init(GetAttackData().zendaRaObject, SuccessUnlock, false);
        }
    }
    private void AddScript(ButtonAds script)
    {
        if (isCurrentSkillUnlock)
        {
            if (currentSkillIsMaxLevel)
            {
                script.Init(GetSkillLevelData(attackData, true), SuccessUpgrade, currentSkillIsMaxLevel);
            }
            else
            {
                script.Init(GetSkillLevelData(attackData, false), SuccessUpgrade, currentSkillIsMaxLevel);
            }
        }
        else
        {
            script.Init(GetAttackData().zendaRaObject, SuccessUnlock, false);
        }
    }

    private void GetComponentForScript(GameObject g, ButtonAds ba)
    {
        ba.coinImg = g.GetComponentInParent<Image>();
        ba.adsText = g.transform.GetChild(0).GetComponent<Text>();
        ba.adsCoinText = g.transform.GetChild(1).GetComponent<Text>();
    }
    private void GetComponentForScript(GameObject g, ButtonCoin bc)
    {
        bc.coinImg = g.GetComponentInParent<Image>();
        bc.coinDescribeText = g.transform.GetChild(0).GetComponent<Text>();
        bc.coinText = g.transform.GetChild(1).GetComponent<Text>();
    }
    private void GetComponentForScript(GameObject g, ButtonDiamond bd)
    {
        bd.coinImg = g.GetComponentInParent<Image>();
        bd.coinDescribeText = g.transform.GetChild(0).GetComponent<Text>();
        bd.coinText = g.transform.GetChild(1).GetComponent<Text>();
    }
    /// <summary>
    /// 写个粗暴的赋值算了
    /// </summary>
    private void GetComponents()
    {

        skillsRootTransform = getTransform("BGRoot/BG_Skill/Skills/Skills");//储存未来生成的button
        skillNameTrans = getTransform("Instruction/Name");//作用:设置技能名称
        energyCostTrans = getTransform("Instruction/Text/EnergyCost"); //作用:设置技能耗能
        currentLevelTrans = getTransform("Instruction/Level/Text");//作用:设置技能等级
        skillEffectDescriptionTrans = getTransform("Instruction/Description"); //作用:设置技能介绍
        nextLevelDescriptionTrans = getTransform("BGRoot/BG_LevelDescription/NextLevel/Discribe");//作用:设置下一等级介绍
        currentLevelDescriptionTrans = getTransform("BGRoot/BG_LevelDescription/CurrentLevel/Discribe");
        //作用:更改技能图标
        iconForCurrentSkill = getTransform("Instruction/BackIcon/Icon").GetComponent<Image>();
        confirmForGold = getTransform("Instruction/Pay/GoldPay/Confirm").GetComponent<Button>();//作用:获得购买键

        confirmForAds = getTransform("Instruction/Pay/AdsPay/Confirm").GetComponent<Button>(); //作用:获得购买键

        confirmForDiamond = getTransform("Instruction/Pay/DiamondPay/Confirm").GetComponent<Button>();//作用:获得购买键

        close = getTransform("Close").GetComponent<Button>();
        //作用:设置技能金币
        countForGold = getTransform("Instruction/Pay/GoldPay/Count1").GetComponent<Text>();
        //作用:设置技能广告观看次数
        countForAds = getTransform("Instruction/Pay/AdsPay/Count1").GetComponent<Text>();
        //作用:设置技能钻石数量
        countForDiamond = getTransform("Instruction/Pay/DiamondPay/Count1").GetComponent<Text>();
        goldPay = getTransform("Instruction/Pay/GoldPay").gameObject;
        adsPay = getTransform("Instruction/Pay/AdsPay").gameObject;
        buttonTextForAds = getTransform("Instruction/Pay/AdsPay/Confirm/Text").gameObject;
        buttonTextForDiamond = getTransform("Instruction/Pay/DiamondPay/Confirm/Text").gameObject;
        buttonTextForGold = getTransform("Instruction/Pay/GoldPay/Confirm/Text").gameObject;
        Debugx.Log(666);
        diamondPay = getTransform("Instruction/Pay/DiamondPay").gameObject;

        //脚本获取
        btn_adsUpgrade = confirmForAds.GetComponent<ButtonAds>();

        btn_coinUpgrade = confirmForGold.GetComponent<ButtonCoin>();

        btn_diamondUpgrade = confirmForDiamond.GetComponent<ButtonDiamond>();

        //作用：获取对应数量图标（金币、钻石或广告）
        iconForAds = getTransform("Instruction/Pay/AdsPay/AdsPay").gameObject;

        iconForDiamond = getTransform("Instruction/Pay/GoldPay/GoldPay").gameObject;

        iconForGold = getTransform("Instruction/Pay/DiamondPay/DiamondPay").gameObject;

        // AttackDataLoad must run before SpriteDataLoad, because icons are looked up in the order
        // of the already sorted attackDataList.
        AttackDataLoad();

        SpriteDataLoad();
        MonoBehaviour.print("GetIsOver");
    }

    /// <summary>
    /// 简化获取组件的方式
    /// </summary>
    /// <param name="path">相应的路径</param>
    /// <returns>找到的Transform</returns>
    private Transform getTransform(string path)
    {
        // Searches by path below this view only and returns null if nothing matches, so the
        // GetComponent calls above throw when a child is renamed or moved.
        return transform.Find(path);
    }
    /// <summary>
    /// 用于绑事件
    /// </summary>
    private void Register()
    {
        //激活技能图标
        GameObject basicButton = skillsRootTransform.GetChild(0).gameObject;

        // The template counts as the first grid button, so only Count - 1 copies are made. This
        // gives one child per skill provided the root starts with just this one child.
        buttonsGameObj.Add(basicButton);

        for (int i = 0; i < attackDataList.Count - 1; i++)
        {
            //一口气实例化了模板的所有副本
            GameObject buttonCopy = Instantiate(basicButton, skillsRootTransform);
            buttonsGameObj.Add(buttonCopy);
        }

        int iterator = 0;
        // Children are visited in sibling order: the template first, then the copies in the order
        // Instantiate appended them, so the nth child pairs with attackDataList[n]. With an empty
        // attackDataList the template is still visited, and attackDataList[0] throws.
        foreach (Transform child in skillsRootTransform)
        {
            //给技能框中的魔法技能图标配置属性
            //设置模板名称为魔法技能ID
            child.name = attackDataList[iterator].id;

            // Every grid button shares ChangeSkill. The index is advanced only when the icon is
            // read, after the name and lock lines have used it.
            Button iconChangeButton = child.Find("Button").GetComponent<Button>();

            //给规定位置的挂件的按钮添加选择到此Button图标的功能
            iconChangeButton.onClick.AddListener(ChangeSkill);

            //图标未解锁则显示挂锁,解锁则不显示
            iconChangeButton.transform.Find("Lock").gameObject.SetActive(!attackDataList[iterator].Unlock);
            //配置生成出来的魔法技能图标
            iconChangeButton.image.sprite = icons_List[iterator++];

            // skillsButtons ends up in the same order as buttonsGameObj, which ChangeSkill relies
            // on when it maps a clicked button to an index.
            skillsButtons.Add(iconChangeButton);
        }
        // The selection frame starts on the template because currentSkillIndex starts at 0.
        basicButton.GetComponent<Transform>().Find("OutFrame").gameObject.SetActive(true);

        close.onClick.AddListener(OnClickClose);
    }

    /// <summary>
    /// 用于升级成功时更新UI
    /// </summary>
    private void SuccessUpgrade()
    {
        attackData.Level++;
        // currentSkillLevel still holds the level from before the increment, so + 1 gives the new
        // level. The parts are joined without padding, so ID 3001 going from level 2 gives
        // "30013".
        attackData.skillLevelId = currentSkillID.ToString() + (currentSkillLevel + 1).ToString();
        // The refresh reloads the data, so the next costs and the max-level check follow the new
        // Level.
        UpdateUI();
    }
    /// <summary>
    /// 用来解锁成功后更新UI
    /// </summary>
    private void SuccessUnlock()
    {
        attackData.Unlock = true;
        // Only the current grid button's lock overlay is hidden. The list is not resorted, so
        // indices stay aligned with the grid.
        buttonsGameObj[currentSkillIndex].transform.Find("Button/Lock").gameObject.SetActive(false);
        // PlayerInformationView.Instance must exist whenever a skill is unlocked.
        PlayerInformationView.Instance.DisplayRedPoint();
        UpdateUI();
    }
    /// <summary>
    /// 关闭按钮
    /// </summary>
    private void OnClickClose()
    {
        // Pops the context and destroys the view, unlike OnExit, which only deactivates it.
        Singleton<ContextManager>.Instance.Pop();

        UnityEngine.Object.Destroy(this.gameObject);
    }
    /// <summary>
    /// 切换魔法技能
    /// </summary>
    private void ChangeSkill()
    {
        // All grid buttons share this listener, so the clicked one is taken from the event
        // system's currently selected object.
        Button button = EventSystem.current.currentSelectedGameObject.GetComponent<Button>();
        //隐藏上一个魔法技能按钮的选中框OutFrame，再显示当前魔法技能按钮的选中框
        buttonsGameObj[currentSkillIndex].GetComponent<Transform>().Find("OutFrame").gameObject.SetActive(false);
        // The old frame is hidden before currentSkillIndex changes, because it is found through
        // the old index. IndexOf gives the position that the button shares with buttonsGameObj and
        // attackDataList.
        currentSkillIndex = skillsButtons.IndexOf(button);
        buttonsGameObj[currentSkillIndex].GetComponent<Transform>().Find("OutFrame").gameObject.SetActive(true);
        UpdateUI();
    }
    /// <summary>
    /// 获得当前观看的魔法技能数据
    /// </summary>
    /// <returns>当前魔法技能数据</returns>
    private AttackData GetAttackData()
    {


        // Indexed by currentSkillIndex, so this returns the skill selected in the grid.
        return attackDataList[currentSkillIndex];
    }
    /// <summary>
    /// 用来获得当前等级的魔法技能数据
    /// </summary>
    /// <param name="ad">当前的魔法技能数据</param>
    /// <param name="currentOrNext">true为当前等级，false为下一等级</param>
    /// <returns>对应等级的数据，未升级时当前等级为null</returns>
    private SkillLevelData GetSkillLevelData(AttackData ad, bool currentOrNext)
    {
        string skillId;
        // Table levels run one ahead of Level: the current entry is Level + 1 and the next is
        // Level + 2. At Level 0 there is no current entry and null is returned. For example, skill
        // "3001" at Level 1 gives current "300102" and next "300103".
        if (currentOrNext)
        {
            if (ad.Level + 1 > 1)
            {
                skillId = IDAssemble(ad.id,ad.Level + 1);
            }
            else
            {
                return null;
            }
        }
        else
        {
            skillId = IDAssemble(ad.id,ad.Level + 2);
        }

        // The dictionary indexer throws KeyNotFoundException for an absent entry. Next-level
        // lookups happen only after LevelDetermination has found that entry.
        return StrategyGameData.Instance.skillLevelConfig.SkillLevelDataDictionary[skillId];
    }
    /// <summary>
    /// 拼接魔法技能等级ID
    /// </summary>
    /// <param name="id">魔法技能ID</param>
    /// <param name="level">等级</param>
    /// <returns>等级ID</returns>
    private string IDAssemble(string id,int level)
    {
        // Levels below 10 are zero-padded to two digits: ("3001", 3) gives "300103", while
        // ("3001", 12) gives "300112".
        if (level < 10)
        {
            return id + "0" + level.ToString();
        }
        else
        {
            return id + level.ToString();
        }

    }

    /// <summary>
    /// 用来进行数据的默认化
    /// </summary>
    private void AttackDataLoad()
    {
        // The skill set is the '|'-separated attackId_2 list of character "1000". The dictionary
        // indexer throws if that character is missing.
        var idList = StrategyGameData.Instance.characterDataConfig.characterDataDictionary["1000"].attackId_2.Split('|');
        // The outer loop walks the config list, so matches are added in config order, not idList
        // order. An ID listed twice in idList adds its entry twice.
        for (int k = 0; k < StrategyGameData.Instance.attackDataConfig.attackDataList.Count; k++)
        {
            for (int i = 0; i < idList.Length; i++)
            {
                if (StrategyGameData.Instance.attackDataConfig.attackDataList[k].id == (idList[i]))
                {
                    attackDataList.Add(StrategyGameData.Instance.attackDataConfig.attackDataList[k]);
                }
            }
        }
        // Unlocked skills sort before locked ones, and each group is ordered by sortId. For
        // example, A (unlocked, sortId 5), B (locked, sortId 1) and C (unlocked, sortId 2) sort to
        // C, A, B. List.Sort is not stable, so equal sortIds may come out in either order.
        attackDataList.Sort(delegate (AttackData x, AttackData y)
        {
            if (x.Unlock && y.Unlock)
            {
                return x.sortId.CompareTo(y.sortId);
            }
            else if (!x.Unlock && y.Unlock)
                return 1;
            else if (x.Unlock && !y.Unlock)
                return -1;
            else
            {
                return x.sortId.CompareTo(y.sortId);
            }
        });
    }

    private void XJTextChange()
    {
        // One key is chosen for all three buttons: one for an unlocked skill at max level, one for
        // an upgradable skill and one for a locked skill. SetValue below then applies it.
        if (isCurrentSkillUnlock)
        {
            if (currentSkillIsMaxLevel)
            {
                buttonTextForAds.GetComponent<XJText>().textKey = 1053;
                buttonTextForDiamond.GetComponent<XJText>().textKey = 1053;
                buttonTextForGold.GetComponent<XJText>().textKey = 1053;
            }
            else
            {
                buttonTextForAds.GetComponent<XJText>().textKey = 1014;
                buttonTextForDiamond.GetComponent<XJText>().textKey = 1014;
                buttonTextForGold.GetComponent<XJText>().textKey = 1014;
            }
        }
        else
        {
            buttonTextForAds.GetComponent<XJText>().textKey = 1015;
            buttonTextForDiamond.GetComponent<XJText>().textKey = 1015;
            buttonTextForGold.GetComponent<XJText>().textKey = 1015;
        }

        buttonTextForAds.GetComponent<XJText>().SetValue();
        buttonTextForDiamond.GetComponent<XJText>().SetValue();
        buttonTextForGold.GetComponent<XJText>().SetValue();
    }
    /// <summary>
    /// 用于加载技能图标
    /// </summary>
    private void SpriteDataLoad()
    {
        for (int i = 0; i < attackDataList.Count; i++)
        {
            // Built in the final sorted order, so icons_List[i] is the icon of attackDataList[i].
            // An icon name missing from skillIconsDictionary throws.
            icons_List.Add(WarriorGameData.Instance.UISpriteArray.skillIconsDictionary[attackDataList[i].icon]);
        }
    }

    private void CreateButtons()
    {
    }

    #region 修改方式
    /// <summary>
    /// 将数字等级变为文本索引的形式
    /// </summary>
    /// <param name="level">对应的等级</param>
    /// <returns>等级的文本索引</returns>
    private int levelToLevelKeys(int level)
    {
        // Unlocked levels map to consecutive keys starting at 1039, so level 0 gives 1039 and
        // level 3 gives 1042. A locked skill always gets 1038.
        if (isCurrentSkillUnlock)
        {
            return 1039 + level;
        }
        else
        {
            return 1038;
        }

    }


    #endregion
    #endregion
}
