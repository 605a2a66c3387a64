/*
 * Shows a fixed-pixel IMGUI test panel for the ad and points SDK. Start initialises the SDK and
 * shows its banners. Each OnGUI button fires one SDK action. updatePoints and isBuySuccess only
 * store the string they receive, and OnGUI draws Points on the label next to the box.
 */
using UnityEngine;

public class Main : MonoBehaviour {
	
	public string Points = string.Empty;
	public string isBuy = "0";
	public Texture Skin;
	public Texture Skin1;
	public Texture Skin2;
	public Texture Skin3;
	public Texture BOX;
	
	public GUISkin things;
	
	void Start () {
		//全局banner（可选）调用，如yservice点插屏前的yservice点出banner。不调取默认展示yservice后台展示出的banner。
		WapsUnitySDK.init();
		
		WapsUnitySDK.miniAdShowAction();
        
		WapsUnitySDK.bannerAdShowAction();
	}
	
	public void updatePoints(string javaPoints)
	{
		Points = javaPoints;
	}
	
	public void isBuySuccess(string index)
	{
		isBuy = index;
	}
	
	void OnGUI () 
	{
		GUI.skin = things;
		// The coordinates are raw screen pixels with no scaling. Buttons are 138 by 45, in columns
		// at x = 20 and x = 160, in rows 50 px apart from y = 80, so their layout changes with
		// screen resolution.
		GUI.Box(new Rect(20, 50, 280, 330), BOX);
		GUI.Label(new Rect(30, 50, 240, 40), dc.Cu() + Points);
		GUI.Label(new Rect(170, 50, 240, 40), dc.CV() + WapsUnitySDK.getConfigOnLine());
	    if(GUI.Button(new Rect(20, 80, 138, 45), dc.Cv()))
	    {
			WapsUnitySDK.offersShowAction();
	    }
	
		if(GUI.Button(new Rect(20, 130, 138, 45), dc.CW()))
		{
			WapsUnitySDK.AppOffersShowAction();
		}	

	
		if(GUI.Button(new Rect(20, 180, 138, 45), dc.Cw()))
		{			
			WapsUnitySDK.AppWallShowAction();		
		}	



		if(GUI.Button(new Rect(20, 230, 138, 45), dc.CX()))
		{
			WapsUnitySDK.awardPointsAction(dc.Bn());

		}

		if(GUI.Button(new Rect(20, 280, 138, 45), dc.Cx()))
		{
			WapsUnitySDK.showMoreAction();
		}

		if(GUI.Button(new Rect(20, 330, 138, 45), dc.CY()))
		{
			WapsUnitySDK.browserrShowAction();
		}			

		
	    if(GUI.Button(new Rect(160, 80, 138, 45), dc.Cy())){
			WapsUnitySDK.popAdShowAction();
		}
		
		if(GUI.Button(new Rect(160, 130, 138, 45), dc.CZ()))
		{
			WapsUnitySDK.gameOffersShowAction();
		}


		if(GUI.Button(new Rect(160, 180, 138, 45), dc.Cz()))
		{
			WapsUnitySDK.adDetailShowAction();
		}
		if(GUI.Button(new Rect(160, 230, 138, 45), dc.cA()))
		{
            // Asks the SDK to spend a fixed 10 points.
            WapsUnitySDK.spendPointsAction(10);
		}

		// This uses the same dc.Cx() label as the button at x = 20.
		if(GUI.Button(new Rect(160, 280, 138, 45), dc.Cx()))
		{
			WapsUnitySDK.showMoreDetailAction(dc.ca());
		}

		if(GUI.Button(new Rect(160, 330, 138, 45), dc.cB()))
		{
			WapsUnitySDK.feedbackShowAction();
		}						

		
		if(GUI.Button(new Rect(300, 230, 138, 45), dc.cb()))
		{
			WapsUnitySDK.BuyGoods(0);
		}
	}
	
	//back exit
	void Update () 
	{
		// On Android, Unity reports the back button as KeyCode.Escape, so pressing back also
		// triggers the quit ad.
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
		{
			WapsUnitySDK.quitAdShowAdAction();
		}
	}
}
