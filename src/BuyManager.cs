/*
 * Forwards the button's purchase action to the shared IAPManager instance.
 */
using UnityEngine;

public class BuyManager : MonoBehaviour {

    public void buyNoLife()
    {
        IAPManager.Instance.BuyNonConsumable();
    }
}
