/*
 * Dialog buttons: OK hides the dialog; Store opens the menu's store, then hides it.
 */
using UnityEngine;

public class NotEnoughMoney : MonoBehaviour 
{

    public MenuManager menuManager;

    public void OK()
    {
        gameObject.SetActive(false);
    }
    
    public void Store()
    {
        menuManager.Store();
        OK();
    }
    
    
}
