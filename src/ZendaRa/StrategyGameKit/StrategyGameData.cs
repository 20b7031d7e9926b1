/*
 * Serves as the game's shared data hub: one asset, reached through a static Instance, holds the
 * saved profile and every config table. Init publishes the instance and then initializes the
 * profile and each config in a fixed order, which matters because some configs read others through
 * Instance. StrategyGameProfile keeps gold, diamonds, experience, ad count, mission progress and
 * gear ids, and stores them in a protobuf file. Every property setter rewrites that file
 * immediately. The gold and diamond setters also report the change to listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Google.Protobuf;
using ZendaRa;
using ZendaRa.StrategyGameKit;

namespace ZendaRa.StrategyGameKit
{
	public class StrategyGameData : XJScriptableObject
	{
		/// <summary>
		/// Instance is assigned only in Init, so any code that reads it before Init sees null.
		/// </summary>
		public static StrategyGameData Instance;
		public GameMode currentGameMode;
		public string currentStageId;

		public StrategyGameProfile profile;
		public CharacterDataConfig characterDataConfig;
		[HideInInspector]
		public CharacterGrowDataConfig characterGrowDataConfig;
		public NPCConfig npcConfig;
		public WeaponConfig weaponConfig;
		public EquipConfig equipConfig;
		public DropPackageConfig dropPackageConfig;
		public StageDataConfig stageDataConfig;
		public AttackDataConfig attackDataConfig;
		public AIConfig aiConfig;
		public List<SignInData> signInDataList;

		[Header("全局常量")]
		public GlobalDataConfig globalDataConfig;
		public RechargeDataConfig rechargeDataConfig;
		public Diamond2GoldDataConfig diamond2GoldDataConfig;
		public FirstPurchaseDataConfig firstPurchaseDataConfig;

		public FightCandidateConfig fightCandidateConfig;
		public EmbattleUnlockDataConfig embattleUnlockConfig;
		public SkillLevelDataConfig skillLevelConfig;
		public ChapterDataConfig chapterConfig;
		public GuideDataconfig guideDataConfig;

		/// <summary>
		/// 界面图片在 WarriorGameData.UISpriteArray.mySprites 中的下标
		/// </summary>
		public enum PictureSprite
		{
			NewPlayerBg = 6,
			PlayerBg = 7,
			NewSkillBg = 8,
			SkillBg = 9,
		}

		public override void Init()
		{
			base.Init();
			// Instance is set before any config initializes, because FightCandidateConfig.Init and
			// the profile's level methods reach other configs through it.
			Instance = this;

			profile.Init();
			attackDataConfig.Init();
			stageDataConfig.Init();
			aiConfig.Init();           
			globalDataConfig.Init();
			characterGrowDataConfig.Init();
			characterDataConfig.Init();
			npcConfig.Init();
			weaponConfig.Init();
			equipConfig.Init();
			dropPackageConfig.Init();
			firstPurchaseDataConfig.Init();
            diamond2GoldDataConfig.Init();
            rechargeDataConfig.Init();

            // This call must come after attackDataConfig and characterDataConfig, because
            // FightCandidateConfig.Init reads both when it seeds the magic lineup.
            fightCandidateConfig.Init();
			embattleUnlockConfig.Init();
			skillLevelConfig.Init();
			chapterConfig.Init();
			guideDataConfig.Init();
        }
	}
}

[Serializable]
public class StrategyGameProfile : XJProtobufHelper
{
	public ZendaRaObject zendaRaObject;
	public string id;

	public override void Init()
	{
		// Passes a key made of the type name and id. For example, id "0" gives
		// "StrategyGameProfile_0".
		Initialize($"{GetType().Name}_{id}");
	}

	public override void ReadFromProtobuf()
	{
		// Reads and parses the whole file. File.ReadAllBytes throws if the file is missing.
		var fileData = System.IO.File.ReadAllBytes(protobufFilePath);
		var profileProtobuf = StrategyGameProfileProtobuf.Parser.ParseFrom(fileData);
		id = profileProtobuf.Id;

		gold = profileProtobuf.Gold;
		diamond = profileProtobuf.Diamond;
		adsCount = profileProtobuf.AdsCount;
		mainMissionProgress = profileProtobuf.MainMissionProgress;
		weaponId = profileProtobuf.WeaponId;
		equipId = profileProtobuf.EquipId;
		exp = profileProtobuf.Exp;
	}

	public override void WriteToProtobuf()
	{
		var profileProtobuf = new StrategyGameProfileProtobuf();
		profileProtobuf.Id = id;

		profileProtobuf.Gold = gold;
		profileProtobuf.Diamond = diamond;
		profileProtobuf.AdsCount = adsCount;
		profileProtobuf.MainMissionProgress = mainMissionProgress;
		profileProtobuf.WeaponId = weaponId;
        profileProtobuf.EquipId = equipId;
        // Reads exp through the Exp property, whose getter returns the same field.
        profileProtobuf.Exp = Exp;

		byte[] data;
		// The message is serialized into memory first and then written as the whole file, which
		// replaces any previous contents.
		using (var stream = new System.IO.MemoryStream())
		{
			profileProtobuf.WriteTo(stream);
			data = stream.ToArray();
		}
		System.IO.File.WriteAllBytes(protobufFilePath, data);
	}

	[SerializeField]
	private int gold;
	[SerializeField]
	private int diamond;
	[SerializeField]
	private int exp;

	private List<PlayerUpgradeData> upgradeList;

	/// <summary>
	/// These listeners receive the signed change rather than the new total.
	/// </summary>
	public Action<int> goldRefreshEvent;
	public Action<int> diamondRefreshEvent;

	public int Gold
	{
		get
		{
			return gold;
		}
		set
		{
			// For example, setting gold from 100 to 70 reports -30. Setting the same value reports
			// 0, and the listeners still fire.
			var change = value - gold;

			gold = value;
			if (goldRefreshEvent != null)
			{
				goldRefreshEvent.Invoke(change);
			}

			// Every assignment rewrites the entire file, so changing several fields in a row
			// writes the file once per change.
			WriteToProtobuf();

		}
	}

	public int Diamond
	{
		get
		{
			return diamond;
		}
		set
		{
			var change = value - diamond;
			diamond = value;
			if (diamondRefreshEvent != null)
			{
				diamondRefreshEvent.Invoke(change);
			}

			WriteToProtobuf();
		}
	}

	public int Exp
	{
		get
		{
			return exp;
		}
		set
		{
			exp = value;
			WriteToProtobuf();
		}
	}

	/// <summary>
	/// 经验值换等级
	/// </summary>
	public int ExpToLevel(int exp)
	{
		// Returns the number of levels the experience fully pays for, by subtracting each level's
		// ExpNeed in turn. With ExpNeed [10, 20, 30] and exp 35, the steps leave 25 and then 5,
		// and 30 > 5 returns 2. Experience that covers every entry returns the list's Count.
		upgradeList = StrategyGameData.Instance.characterDataConfig.playerUpgradeList;

		for (int i = 0; i < upgradeList.Count; i++)
		{
			if (upgradeList[i].ExpNeed > exp)
			{
				return i;
			}
			exp -= upgradeList[i].ExpNeed;
		}
		return upgradeList.Count;
	}

	/// <summary>
	/// 等级换经验值
	/// </summary>
	public int LevelToExp(int level)
	{
		upgradeList = StrategyGameData.Instance.characterDataConfig.playerUpgradeList;

		int totalExp = 0;
		// Sums the ExpNeed of the first level entries. For example, level 2 with [10, 20, 30]
		// gives 30. A level above the list's Count throws ArgumentOutOfRangeException.
		for (int i = 0; i < level; i++)
		{
			totalExp += upgradeList[i].ExpNeed;
		}
		return totalExp;
	}

    /// <summary>
    /// 经验条是否已满
    /// </summary>
    public bool IsExpFull(int exp)
    {
        upgradeList = StrategyGameData.Instance.characterDataConfig.playerUpgradeList;

        int sum = 0;
        // Entries equal to -1 are left out of the total. With [10, 20, -1] the sum is 30, so any
        // exp of 30 or more counts as full.
        for (int i = 0; i < upgradeList.Count; i++)
        {
            if (upgradeList[i].ExpNeed != -1)
            {
                sum += upgradeList[i].ExpNeed;
            }
        }
        if (exp >= sum)
            return true;

        return false;
    }

    [SerializeField]
    private string mainMissionProgress;

    public string MainMissionProgress
	{
		get
		{
			return mainMissionProgress;
		}
		set
		{
			mainMissionProgress = value;
			WriteToProtobuf();
		}
	}

	[SerializeField]
	private int adsCount;

	[HideInInspector]
	public Action AdsFinishedEvent;

	public int AdsCount
	{
		get
		{
			return adsCount;
		}
		set
		{
			adsCount = value;
			// The save happens before AdsFinishedEvent fires. The event fires on every assignment,
			// even when the value is unchanged.
			WriteToProtobuf();

			if (AdsFinishedEvent != null)
			{
				AdsFinishedEvent();
			}
		}
	}

	[SerializeField]
	private string weaponId;

	public string WeaponId
	{
		get
		{
			return weaponId;
		}
		set
		{
			weaponId = value;
			WriteToProtobuf();
		}
	}

	[SerializeField]
	private string equipId;

	public string EquipId
	{
		get
		{
			return equipId;
		}
		set
		{
			equipId = value;
			WriteToProtobuf();
		}
	}
}
