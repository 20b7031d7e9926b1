/*
 * Holds the player's fight lineup ids and magic lineup ids, and keeps both in PlayerPrefs as
 * string arrays through PlayerPrefsX. Setting either property replaces the list and saves it at
 * once. On the first run, Init seeds defaults; on later runs, it loads the saved arrays. Init
 * reads characterDataConfig and attackDataConfig through StrategyGameData.Instance, so those must
 * be initialized first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZendaRa.StrategyGameKit
{
    [System.Serializable]
    public class FightCandidateConfig
    {
        [SerializeField]
        private List<string> fightCandidateList;
        [SerializeField]
        private List<string> fightMagicCandidateList;

        /// <summary>
        /// These are the PlayerPrefs keys for the two lists. Changing a key makes lineups saved
        /// under the old key invisible, so Init seeds defaults again.
        /// </summary>
        private string candidateKey = "FightCandidateConfigKey";
        private string magicCandidateKey = "FightMagiCandidatecConfigKey";

        public List<string> FightCandidateList
        {
            get
            {
                return fightCandidateList;
            }
            set
            {
                // Only assigning a whole list saves it. Calling Add or Remove on the list returned
                // by the getter changes memory but not PlayerPrefs, until the property is set
                // again.
                fightCandidateList = value;
                string[] datas = fightCandidateList.ToArray();
                PlayerPrefsX.SetStringArray(candidateKey, datas);
            }
        }

        public List<string> FightMagiCandidateList
        {
            get
            {
                return fightMagicCandidateList;
            }
            set
            {
                fightMagicCandidateList = value;
                string[] datas = fightMagicCandidateList.ToArray();
                PlayerPrefsX.SetStringArray(magicCandidateKey, datas);
            }
        }

        /// <summary>
        /// Init appends to the existing serialized lists rather than replacing them. Any entries
        /// already present stay in front, and a second call adds the loaded ids again.
        /// </summary>
        public void Init()
        {
            if (PlayerPrefs.HasKey(candidateKey))
            {
                string[] datas = PlayerPrefsX.GetStringArray(candidateKey);
                for (int i = 0; i < datas.Length; i++)
                {
                    // Blank entries are dropped rather than kept as placeholders. For example, a
                    // saved {"100", "", "100"} loads as two entries.
                    if (datas[i] != string.Empty)
                    {
                        fightCandidateList.Add(datas[i]);
                    }
                }
            }
            else
            {              
                // With no saved lineup, the array of four "100" entries is both saved and added to
                // the list.
                PlayerPrefsX.SetStringArray(candidateKey, new string[] {"100", "100", "100", "100"});
                for (int j = 0; j < 4; j++)
                {
                    fightCandidateList.Add("100");
                }
            }

            if (PlayerPrefs.HasKey(magicCandidateKey))
            {
                string[] magicsData = PlayerPrefsX.GetStringArray(magicCandidateKey);
                for (int i = 0; i < magicsData.Length; i++)
                {
                    if (magicsData[i] != string.Empty)
                    {
                        fightMagicCandidateList.Add(magicsData[i]);
                    }
                }
            }
            else
            {
                // Splits character "1000"'s attackId_2 on the '|' character. For example, "a|b"
                // gives two candidate ids.
                string[] characterAttackDatas = StrategyGameData.Instance.characterDataConfig.characterDataDictionary["1000"].attackId_2.Split("|"[0]);
                for (int i = 0; i < StrategyGameData.Instance.attackDataConfig.attackDataList.Count; i++)
                {
                    for (int j = 0; j < characterAttackDatas.Length; j++)
                    {
                        // Only attacks whose isActive is true qualify. Matches are added in
                        // attackDataList order, not in the order the ids appear in attackId_2.
                        if (StrategyGameData.Instance.attackDataConfig.attackDataList[i].id == characterAttackDatas[j] && StrategyGameData.Instance.attackDataConfig.attackDataList[i].isActive)
                        {
                            fightMagicCandidateList.Add(StrategyGameData.Instance.attackDataConfig.attackDataList[i].id);
                            PlayerPrefsX.SetStringArray(magicCandidateKey, fightMagicCandidateList.ToArray());
                        }
                    }
                }
            }  
        }
    }
}
