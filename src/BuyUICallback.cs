/*
 * Shows a tip popup: PopTip writes the text and activates the label's parent object, and instance
 * is set in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyUICallback : CommonUI {

    public static BuyUICallback instance { get; private set; }
    public Text popUp;

    void Start () {
        instance = this;
    }
	
    public void PopTip(string tip){
        popUp.text = tip;
        popUp.transform.parent.gameObject.SetActive(true);
    }
}
