/*
 * Binds a button to one IAP product: it shows the price tag, and a click asks PluginManager to buy
 * that product's id.
 */
using UnityEngine;
using UnityEngine.UI;
namespace ZendaRa
{
    public class ButtonIap : MonoBehaviour
    {
        public Text priceText;

        public void Init(IapProduct product)
        {
            // The price is set before the Button check, so it appears even when no Button is
            // found.
            priceText.text = product.priceTag;

            Button button = GetComponent<Button>();

            if (button == null)
            {
                Debugx.LogError("CoinButton 为空");
                return;
            }
            // Clearing old listeners lets Init be called again to rebind the button without
            // stacking purchase calls.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                PluginManager.Instance.BuyProduct(product.id);
            });

        }

    }
}
