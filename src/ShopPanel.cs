/*
 * Runs a shop panel in one of two inspector-chosen modes: buying a tool from one of six slots, or
 * selling or upgrading the tool held in Control.bbox.click_obj. Start points each button's
 * uiButtons at this panel with its slot index and, in buy mode, fills the buttons from stored data
 * through LoadData, so Start has to run before any NewClick. A button click reaches NewClick,
 * which checks Control.GY against the shown prices, spends or credits GY, re-stores it through
 * Control.DEBUG(true) and moves the panel away. upgrade refreshes the two upgrade-mode prices for
 * a given tool.
 */
using UnityEngine;

public class ShopPanel : MonoBehaviour {

    public MainControl Control;
    public bool IsBuyMode;
    public bool IsUpgradeMode;
    public GameObject[] ButtonObjects;
    public number[] CostDisplays;
    public Sprite[] TurretSprites;
    public GameObject Overlay;
    public AudioClip BuySound;
    public AudioClip DenySound;

	void Start () {	
        Control = GameObject.Find("MainControl").GetComponent<MainControl>();
        if(IsBuyMode) {
            // Stored data is loaded before LoadData reads the slot entries through
            // theDraw.DelePoint.
            theDraw.loadMap(StringPool.GetString72(), int.Parse(StringPool.GetString73()));
            LoadData();
        }
        if(IsUpgradeMode) {
            // Upgrade mode replaces CostDisplays with two new displays, one on the sell button
            // (index 0) and one on the upgrade button (index 1), so ButtonObjects needs at least
            // two entries here.
            CostDisplays = new number[2];
            GameObject temphp = (GameObject)Instantiate(Resources.Load(StringPool.GetString74()), ButtonObjects[0].transform.position, Quaternion.identity);
            CostDisplays[0] = temphp.GetComponent<number>();
            CostDisplays[0].compare = false;
            temphp.transform.parent = ButtonObjects[0].transform;
            GameObject tempe = (GameObject)Instantiate(Resources.Load(StringPool.GetString74()), ButtonObjects[1].transform.position, Quaternion.identity);
            CostDisplays[1] = tempe.GetComponent<number>();
            tempe.transform.parent = ButtonObjects[1].transform;
            ButtonObjects[0].GetComponent<uiButtons>().Panel = this;
            ButtonObjects[0].GetComponent<uiButtons>().Index = 0;
            ButtonObjects[1].GetComponent<uiButtons>().Panel = this;
            ButtonObjects[1].GetComponent<uiButtons>().Index = 1;
        }
    }
    private void LoadData() {
        // All six indexes are used on ButtonObjects, and on CostDisplays for filled slots, so in
        // buy mode both arrays need at least six entries.
        for(int iii = 0; iii < 6; iii++) {
            // The stored value minus one is the tool number, so a stored 0 gives -1 and that
            // slot's button is destroyed. For example, a stored 3 gives cutS 2, which uses
            // TurretSprites[2] and the prefab "hilt02", since "00" pads to two digits.
            int cutS = theDraw.DelePoint(StringPool.GetString75() + iii.ToString(), int.Parse(StringPool.GetString76())) - 1;
            if(cutS == -1) {
                Destroy(ButtonObjects[iii]);
            }else {
                ButtonObjects[iii].GetComponent<SpriteRenderer>().sprite = TurretSprites[cutS];
                uiButtons tempbutton = ButtonObjects[iii].GetComponent<uiButtons>();
                tempbutton.Panel = this;
                tempbutton.Index = iii;
                GameObject temphp = (GameObject)Instantiate(Resources.Load(StringPool.GetString74()), ButtonObjects[iii].transform.position, Quaternion.identity);
                CostDisplays[iii] = temphp.GetComponent<number>();
                // The price is read from the prefab's theTools component without instantiating it.
                CostDisplays[iii].num = ((GameObject)(Resources.Load("hilt" + cutS.ToString("00")))).GetComponent<theTools>().Price;
                temphp.transform.parent = ButtonObjects[iii].transform;
            }
        }
    }
    public void NewClick(int index) {
        // isMyTurn is cleared on every click, whatever the mode or outcome.
        Control.isMyTurn = false;
        if(IsBuyMode) {
            // Buying happens only while no tool is held in bbox.click_obj. Otherwise the click just clears
            // isMyTurn.
            if(Control.bbox.click_obj == null) {
                // Having exactly the price is enough: GY 50 against a price of 50 buys and leaves
                // GY at 0.
                if(Control.GY >= CostDisplays[index].num) {
                    int cut = theDraw.DelePoint(StringPool.GetString75() + index.ToString(), int.Parse(StringPool.GetString77())) - 1;
                    GameObject temp = (GameObject)Instantiate(Resources.Load("hilt" + cut.ToString("00")), transform.position, Quaternion.identity);
                    temp.name = cut.ToString(StringPool.GetString78());
                    // The new tool becomes the held object, so later buy clicks do nothing until
                    // click_obj is null again.
                    Control.bbox.click_obj = temp;
                    Control.GY -= CostDisplays[index].num;
                    Control.DEBUG(true);
                    audio.clip = BuySound;
                    audio.Play();
                }else {
                    audio.clip = DenySound;
                    audio.Play();
                }
                
                // After every buy attempt, whether it succeeded or not, the panel moves off screen
                // and allSheeps is hidden.
                transform.position = new Vector3(-800, -240, 0);
                Control.allSheeps.transform.localScale = Vector3.zero;
            }
        }
        else if(IsUpgradeMode) {
            if(index == 0) {
                // Upgrade mode requires click_obj to hold an object with theTools. Selling credits
                // its SellValue, destroys it and spawns a clover at a random z rotation.
                Control.GY += Control.bbox.click_obj.GetComponent<theTools>().SellValue;
                Control.DEBUG(true);
                Destroy(Control.bbox.click_obj);
                Quaternion cloverRot = Quaternion.identity;
                cloverRot.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
                Instantiate(Resources.Load("clover"), transform.position, cloverRot);
            }else if(index == 1) {
                // An UpgradeIndex of zero or less means there is no next tier, and only the deny
                // sound plays.
                if(Control.bbox.click_obj.GetComponent<theTools>().UpgradeIndex <= 0) {
                    audio.clip = DenySound;
                    audio.Play();
                }else {
                    // The next tier's prefab is loaded only to check its price. An instance is
                    // made further down only if GY covers it; for example, UpgradeIndex 4 with GY
                    // 120 and Price 100 creates "hilt04" and leaves GY at 20.
                    GameObject nextTool = (GameObject)Resources.Load("hilt" + Control.bbox.click_obj.GetComponent<theTools>().UpgradeIndex.ToString("00"));
                    if(Control.GY >= nextTool.GetComponent<theTools>().Price) {
                        audio.clip = BuySound;
                        audio.Play();
                        nextTool = (GameObject)Instantiate(Resources.Load("hilt" + Control.bbox.click_obj.GetComponent<theTools>().UpgradeIndex.ToString("00")), Control.bbox.transform.position, Quaternion.identity);
                        // The new tool keeps the old name because theTools.Start reads Level from
                        // a key built from the name.
                        nextTool.name = Control.bbox.click_obj.name;
                        Destroy(Control.bbox.click_obj);
                        Control.bbox.click_obj = nextTool;
                        Control.GY -= nextTool.GetComponent<theTools>().Price;
                        Control.DEBUG(true);
                    }else {
                        audio.clip = DenySound;
                        audio.Play();
                    }
                    
                }
            }
            // The panel moves away after either button, whether the action succeeded or not.
            transform.position = new Vector3(-800, 240, 0);
            Control.allSheeps.transform.localScale = Vector3.zero;
        }
    }
    /// <summary>
    /// Requires the two upgrade-mode displays from Start: index 0 shows the sell value, and index 1
    /// shows the next tier's price or -1 when UpgradeIndex is 0.
    /// </summary>
    public void upgrade(theTools tool) {
        CostDisplays[0].num = tool.SellValue;
        if(tool.UpgradeIndex == 0) {
            CostDisplays[1].num = -1;
        }else {
            CostDisplays[1].num = ((GameObject)Resources.Load("hilt" + tool.UpgradeIndex.ToString("00"))).GetComponent<theTools>().Price;
        }
    }
}
