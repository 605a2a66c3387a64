/*
 * Forwards a click to its ShopPanel together with this button's slot index.
 */
using UnityEngine;

public class uiButtons : MonoBehaviour {
    public ShopPanel Panel;
    public int Index;

    public void click() {
        Panel.NewClick(Index);
    }
}
