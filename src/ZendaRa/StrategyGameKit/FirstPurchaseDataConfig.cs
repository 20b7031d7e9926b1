/*
 * Holds FirstPurchaseData entries as a list and, after Init, as a dictionary keyed by id; Init
 * throws on a repeated id.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZendaRa.StrategyGameKit
{
    [System.Serializable]
    public class FirstPurchaseDataConfig
    {
        public List<FirstPurchaseData> FirstPurchaseDataList;
        public Dictionary<string, FirstPurchaseData> FirstPurchaseDataDictionary;

        public void Init()
        {
            FirstPurchaseDataDictionary = FirstPurchaseDataList.ToDictionary(cd => cd.id, cd => cd);
        }
    }
}
