/*
 * Deactivates the popup's own GameObject, hiding it and its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyAmmoPopup : MonoBehaviour {
    public void SetInactive()
    {
        this.gameObject.SetActive(false);
    }
}
