/*
 * SetInactive deactivates the parent object, and this text is hidden with it.
 */
using UnityEngine;

public class HeadshotText : MonoBehaviour {
    public HeadshotText()
    {

    }

    public void SetInactive()
    {
        transform.parent.gameObject.SetActive(false);
    }
}
