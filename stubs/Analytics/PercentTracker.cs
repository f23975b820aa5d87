// Stands in for Percent's PercentTracker component: no tracking service here, it logs.
using UnityEngine;

namespace Percent
{
    public class PercentTracker : MonoBehaviour
    {
        public void triggerInAppPurchase(string productId)
        {
            Debug.Log("PercentTracker stand-in: in-app purchase " + productId);
        }
    }
}
