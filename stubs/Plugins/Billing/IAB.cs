// Stand-in for the in-app billing plugin: the store answers every remove-ads request as unpaid.
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Answers through the scene's IAP.remove_ads_cb: "0" (unpaid), or "1" only when paid is set.
    /// </summary>
    public class IAB
    {
        private static readonly IAB store = new IAB();

        /// <summary>
        /// Whether the store holds the remove-ads purchase. Set only from code in the tests.
        /// </summary>
        internal bool paid;

        private IAB()
        {
        }

        public static IAB instance
        {
            get { return store; }
        }

        public void BuyNonConsumable()
        {
            Answer("purchase");
        }

        public void RestorePurchases()
        {
            Answer("restore");
        }

        private void Answer(string request)
        {
            string result = paid ? "1" : "0";
            Debug.Log("IAB " + request + " remove_ads: " + result);
            IAP iap = Object.FindObjectOfType<IAP>();
            if (iap == null)
            {
                Debug.Log("IAB: no IAP to answer");
                return;
            }
            iap.remove_ads_cb(result);
        }
    }
}
