/*
 * On a click while the component is enabled, passes each name in ItemNames to
 * PurchaseManager.BuyProduct in array order.
 */
using UnityEngine;

public class BuyButton : MonoBehaviour {

    public string[] ItemNames;

    void Update() {
    }

    void OnMouseUpAsButton() {
        if (enabled) {
            foreach (string name in ItemNames) {
                PurchaseManager.BuyProduct(name);
            }
        }
    }
}
