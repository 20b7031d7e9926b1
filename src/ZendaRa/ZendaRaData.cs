/*
 * Game data asset whose Init stores itself as the static Instance, prefixes each product's iapKey
 * with the app identifier once, indexes the products by id, then initializes the transition and font
 * configs. ToDictionary throws on duplicate ids.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace ZendaRa
{
    //游戏数据、
    public class ZendaRaData : XJScriptableObject
    {
        /// <summary>
        /// Null until Init runs. Each later Init overwrites it.
        /// </summary>
        public static ZendaRaData Instance;

        //领取计时奖励
        public ClaimTimerObject[] claimTimerArray;

        //转场配置
        public SceneTransitionConfig sceneTransitionConfig;

        //插件配置
        public PluginManagerConfig pluginManagerConfig;

        //字体资源组
        public FontConfig fontConfig;

        #region IapProduct
        public List<IapProduct> iapProductDataList;

        //将List转化为字典
        public Dictionary<string, IapProduct> iapProductDataDictionary;
        #endregion
        #region Music
        //声音资源保存
        public List<string> toneNameList;
        //其他声音资源
        public List<string> musicNameList;
        #endregion

        public override void Init()
        {
            Instance = this;

            for (int i = 0; i < iapProductDataList.Count; i++)
            {
                IapProduct product = iapProductDataList[i];
                // For example, identifier com.a.b and iapKey coins produce com.a.b.coins; a key
                // already prefixed by an earlier Init stays as it is.
                if (!product.iapKey.StartsWith(Application.identifier + "."))
                {
                    product.iapKey = Application.identifier + "." + product.iapKey;
                }
            }

            //以id为key，商品自身为value
            iapProductDataDictionary = iapProductDataList.ToDictionary(dd => dd.id, dd => dd);

            //转场配置初始化
            sceneTransitionConfig.Init();

            //字体资源初始化
            fontConfig.Init();
        }
    }
}
