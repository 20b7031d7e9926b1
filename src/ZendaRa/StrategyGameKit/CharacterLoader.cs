/*
 * Spawns the characters of a battle and keeps the two team lists. Init picks the stage and empties
 * the lists. GeneratePlayer, GenerateBase and GenerateOneUnit all go through Generate, which takes
 * a pooled object, resets facing and collider tags, and runs Extension.Init. It then initializes
 * the movements and the AI before adding the character to its team and posting CHARACTER_BORN.
 * CallOpponent spawns the stage's Pre, Init and Loop unit lists in turn until the game ends.
 * Characters reported through CHARACTER_DEAD are collected and leave both lists in LateUpdate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 角色加载器（与 FightSceneManager 挂在同一物体上）：从对象池生成主角、基地和士兵，
    /// 按关卡数据召唤敌人波次，并维护双方的队伍列表（基地排在各自列表的第一位）。
    /// 预制体：主角 Prefab/Character/Player，基地 Prefab/Character/PlayerBase 与 Prefab/Character/EnemyBase，
    /// 士兵 Prefab/Character/Mx-角色Id。
    /// </summary>
    public class CharacterLoader : MonoBehaviour
    {
        public const string PLAYER_PATH = "Prefab/Character/Player";
        public const string PLAYER_BASE_PATH = "Prefab/Character/PlayerBase";
        public const string ENEMY_BASE_PATH = "Prefab/Character/EnemyBase";
        public const string UNIT_PATH = "Prefab/Character/Mx-";

        /// <summary>
        /// These CharacterData ids are used for the hero and for both bases, so the two bases share
        /// one data record.
        /// </summary>
        private const string PLAYER_CHARACTER_ID = "1000";
        private const string BASE_CHARACTER_ID = "998";

        /// <summary>
        /// Set in Awake and again in Init. OnDestroy clears it only if it still points at this
        /// loader.
        /// </summary>
        public static CharacterLoader Instance;

        /// <summary>
        /// A character joins a list in Generate and leaves it in LateUpdate after a CHARACTER_DEAD
        /// notice.
        /// </summary>
        public List<Character> PlayerTeamList = new List<Character>();
        public List<Character> OpponentTeamList = new List<Character>();

        /// <summary>
        /// 地面单位与空中单位的上下活动范围
        /// </summary>
        public float GROUND_Y_MAX = -1.4f;
        public float GROUND_Y_MIN = -2.4f;
        public float SKY_Y_MAX = 2.5f;
        public float SKY_Y_MIN = 0.5f;

        /// <summary>
        /// 地面单位与空中单位的绘制顺序范围
        /// </summary>
        public int GroundSortingOrderMax = 100;
        public int GroundSortingOrderMin = 10;
        public int SkySortingOrderMax = 200;
        public int SkySortingOrderMin = 110;

        /// <summary>
        /// 敌方士兵的出生点（没有出生配置时随机取一个；我方士兵取其左右镜像）
        /// </summary>
        public Vector3[] groundBornPosition =
        {
            new Vector3(8f, -1.5f, 0f), new Vector3(8f, -1.8f, 0f), new Vector3(8f, -2.1f, 0f), new Vector3(8f, -2.4f, 0f)
        };
        public Vector3[] skyBornPosition =
        {
            new Vector3(8f, 0.8f, 0f), new Vector3(8f, 1.5f, 0f), new Vector3(8f, 2.2f, 0f)
        };

        /// <summary>
        /// 实例Id，每个出场的角色一个
        /// </summary>
        private static int instanceIdCounter;

        private StageData stageData;

        /// <summary>
        /// 本帧死亡的角色，帧末离开队伍（遍历队伍时杀死角色不会改动列表）
        /// </summary>
        private List<Character> deadList = new List<Character>();

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        void OnEnable()
        {
            Singleton<XJEventManager>.Instance.AddListener("CHARACTER_DEAD", OnCharacterDead);
        }

        void OnDisable()
        {
            Singleton<XJEventManager>.Instance.RemoveListener("CHARACTER_DEAD", OnCharacterDead);
        }

        /// <summary>
        /// 准备一场战斗
        /// </summary>
        public void Init(string stageId)
        {
            Instance = this;
            // Indexing the dictionary throws KeyNotFoundException for an unknown stage id.
            stageData = StrategyGameData.Instance.stageDataConfig.stageDataDictionary[stageId];
            PlayerTeamList.Clear();
            OpponentTeamList.Clear();
            deadList.Clear();
        }

        /// <summary>
        /// 生成主角
        /// </summary>
        public Character GeneratePlayer(Vector3 position)
        {
            //武器皮肤
            GameObject prefab = Resources.Load(PLAYER_PATH) as GameObject;
            if (prefab != null)
            {
                // The skin name is written to every SkeletonAnimation in the loaded prefab,
                // including inactive children, before Generate takes an object from the pool.
                string skinName = StrategyGameData.Instance.weaponConfig.weaponDataDictionary[StrategyGameData.Instance.profile.WeaponId].WeaponSpriteName;
                foreach (SkeletonAnimation skeletonAnimation in prefab.GetComponentsInChildren<SkeletonAnimation>(true))
                {
                    skeletonAnimation.initialSkinName = skinName;
                }
            }

            CharacterData characterData = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[PLAYER_CHARACTER_ID];
            return Generate(PLAYER_PATH, characterData, TeamType.Player, position, null, true, false);
        }

        /// <summary>
        /// 生成基地
        /// </summary>
        public Character GenerateBase(TeamType teamType, Vector3 position)
        {
            CharacterData characterData = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[BASE_CHARACTER_ID];
            // Player and opponent bases use different prefabs but the same data.
            string path = teamType == TeamType.Player ? PLAYER_BASE_PATH : ENEMY_BASE_PATH;
            return Generate(path, characterData, teamType, position, null, false, true);
        }

        /// <summary>
        /// 生成一个士兵（bornConfig 为空时用出生点）
        /// </summary>
        public Character GenerateOneUnit(CharacterData characterData, TeamType teamType, BornConfig bornConfig, NPCData npcData)
        {
            Vector3 position = bornConfig != null ? bornConfig.bornPosition : RandomBornPosition(characterData.selfType, teamType);
            return Generate(UNIT_PATH + characterData.Id, characterData, teamType, position, npcData, false, false);
        }

        /// <summary>
        /// 召唤关卡的敌人：先 Pre，再 Init，然后 Loop 循环到战斗结束。每个单位出场后等待它的 nextGap 秒。
        /// </summary>
        public IEnumerator CallOpponent()
        {
            //波次协程跑在加载器上，战斗结束时 StopAllCoroutines 即停止出兵
            yield return StartCoroutine(CallOpponentWaves());
        }

        private IEnumerator CallOpponentWaves()
        {
            if (stageData == null)
            {
                yield break;
            }

            // Each list finishes, including its gaps, before the next one starts.
            yield return StartCoroutine(CallUnitList(stageData.opponentunitList_Pre));
            yield return StartCoroutine(CallUnitList(stageData.opponentunitList_Init));

            List<CharacterUnit> loopList = stageData.opponentunitList_Loop;
            float loopGap = 0f;
            if (loopList != null)
            {
                for (int i = 0; i < loopList.Count; i++)
                {
                    // The loop gaps are summed to detect a loop that would never wait. Gaps of 2,
                    // 0 and 3 give 5, so the loop runs; a total of 0 or less skips it.
                    loopGap += loopList[i].nextGap;
                }
            }
            //没有间隔的循环会无限出兵，不执行
            while (loopGap > 0f && !IsGameEnd())
            {
                // Game end is checked before each pass and before each unit inside a pass.
                yield return StartCoroutine(CallUnitList(loopList));
            }
        }

        private IEnumerator CallUnitList(List<CharacterUnit> unitList)
        {
            if (unitList == null)
            {
                yield break;
            }
            for (int i = 0; i < unitList.Count; i++)
            {
                if (IsGameEnd())
                {
                    yield break;
                }
                CharacterUnit unit = unitList[i];
                // Both lookups throw if the unit's NPC id or its character id has no entry.
                NPCData npcData = StrategyGameData.Instance.npcConfig.npcDataDictionary[unit.Id];
                CharacterData characterData = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[npcData.characterId];
                // The unit's bornConfig is used only when useBornConfig is set; otherwise a random
                // born point is chosen.
                GenerateOneUnit(characterData, TeamType.Opponent, unit.useBornConfig ? unit.bornConfig : null, npcData);
                // A zero or negative gap spawns the next unit in the same frame.
                if (unit.nextGap > 0f)
                {
                    yield return Yielders.GetWaitForSeconds(unit.nextGap);
                }
            }
        }

        private bool IsGameEnd()
        {
            // With no FightSceneManager, the game counts as still running.
            return FightSceneManager.Instance != null && FightSceneManager.Instance.GameEnd;
        }

        private Vector3 RandomBornPosition(CharacterType selfType, TeamType teamType)
        {
            Vector3[] positions = selfType == CharacterType.Sky ? skyBornPosition : groundBornPosition;
            // The int overload of Random.Range excludes its upper bound, so every index of the
            // array can be picked.
            Vector3 position = positions[UnityEngine.Random.Range(0, positions.Length)];
            if (teamType == TeamType.Player)
            {
                // Player units mirror the point across x = 0, so x 8 becomes -8.
                position.x = -position.x;
            }
            return position;
        }

        /// <summary>
        /// 从对象池取出角色并完成出场：位置、标记、Extension.Init、各移动器与AI的初始化、入队、CHARACTER_BORN
        /// </summary>
        private Character Generate(string path, CharacterData characterData, TeamType teamType, Vector3 position, NPCData npcData, bool isLeaderPlayer, bool isBase)
        {
            GameObject go = ResourceManager.Instance.GetObjectFromPool(path);
            if (go == null)
            {
                Debugx.LogError("没有找到角色预制体: " + path);
                // When the pool fetch fails, no list changes and no CHARACTER_BORN is posted.
                return null;
            }
            go.transform.position = position;
            Character character = go.GetComponent<Character>();
            Character_Extension extension = character.Extension;

            extension.IsLeaderPlayer = isLeaderPlayer;
            extension.IsBase = isBase;
            // Pre-increment means the first character spawned gets id 1.
            extension.InstanceId = ++instanceIdCounter;
            extension.BornPosition = position;
            extension.CharacterData = characterData;

            //朝向从右（1）开始，骨骼也摆正，敌方在 Init 里转向左边
            extension.FacingDirection = 1;
            Transform skeleton = go.transform.Find("Skeleton");
            if (skeleton != null)
            {
                // Only the sign of the x scale is reset; its size and the y and z scales are kept.
                skeleton.localScale = new Vector3(Mathf.Abs(skeleton.localScale.x), skeleton.localScale.y, skeleton.localScale.z);
            }

            //上一次死亡时改掉的受击标签
            foreach (Collider2D collider2D in go.GetComponentsInChildren<Collider2D>(true))
            {
                // Colliders tagged "Body_NoUse" go back to "Body", and the search includes
                // inactive children.
                if (collider2D.tag.Equals("Body_NoUse")) collider2D.tag = "Body";
            }

            extension.Init(teamType, characterData, CharacterState.IDLE_FIGHT, npcData);

            //跳跃最先（待机要读它的地面高度），攻击在AI之前
            Movement[] movements = extension.movements;
            // There are two passes over the same array. Every JumpMovement is reset and
            // initialized before any other movement, then the rest follow in array order.
            for (int i = 0; i < movements.Length; i++)
            {
                if (movements[i] is JumpMovement)
                {
                    movements[i].Reset();
                    movements[i].Init(character);
                }
            }
            for (int i = 0; i < movements.Length; i++)
            {
                if (!(movements[i] is JumpMovement))
                {
                    movements[i].Reset();
                    movements[i].Init(character);
                }
            }
            // The AI is reset and initialized only after all movements.
            if (extension.AI != null)
            {
                extension.AI.Reset();
                extension.AI.Init(character);
            }

            // Any team other than Player goes into OpponentTeamList.
            if (teamType == TeamType.Player)
            {
                PlayerTeamList.Add(character);
            }
            else
            {
                OpponentTeamList.Add(character);
            }

            Singleton<XJEventManager>.Instance.PostNotification("CHARACTER_BORN", character, EventArgs.Empty);
            return character;
        }

        private void OnCharacterDead(object sender, EventArgs e)
        {
            // The sender is cast to Character, so a notice from any other kind of sender throws.
            deadList.Add((Character)sender);
        }

        /// <summary>
        /// 死亡的角色离开队伍
        /// </summary>
        void LateUpdate()
        {
            for (int i = 0; i < deadList.Count; i++)
            {
                //同一帧又从对象池出场的不算
                if (deadList[i].Extension.IsDead || deadList[i].isPooled)
                {
                    // It is removed from both lists; Remove does nothing on a list that does not
                    // contain it.
                    PlayerTeamList.Remove(deadList[i]);
                    OpponentTeamList.Remove(deadList[i]);
                }
            }
            deadList.Clear();
        }
    }
}
