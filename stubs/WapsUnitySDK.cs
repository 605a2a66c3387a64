// Stand-in for the ad / offer-wall / billing SDK, built with the game's scripts. Each call only
// logs its name. Nothing is bought here: points and purchases reach the game only through the
// SDK's callbacks (updatePoints, isbuySuccess), which the host sends itself.
using UnityEngine;

public static class WapsUnitySDK
{
	/// <summary>Whether the offer wall may open on Android; off here.</summary>
	public static bool nv = false;

	public static void init() { Debug.Log("init"); }
	public static void miniAdShowAction() { Debug.Log("miniAdShowAction"); }
	public static void bannerAdShowAction() { Debug.Log("bannerAdShowAction"); }
	public static void removeBannerAdAction() { Debug.Log("removeBannerAdAction"); }
	public static void removeMiniAdAction() { Debug.Log("removeMiniAdAction"); }
	public static void quitAdShowAdAction() { Debug.Log("quitAdShowAdAction"); }
	public static void offersShowAction() { Debug.Log("offersShowAction"); }
	public static void AppOffersShowAction() { Debug.Log("AppOffersShowAction"); }
	public static void AppWallShowAction() { Debug.Log("AppWallShowAction"); }
	public static void awardPointsAction(string points) { Debug.Log("awardPointsAction"); }
	public static void spendPointsAction(int points) { Debug.Log("spendPointsAction"); }
	public static void showMoreAction() { Debug.Log("showMoreAction"); }
	public static void showMoreDetailAction(string id) { Debug.Log("showMoreDetailAction"); }
	public static void browserrShowAction() { Debug.Log("browserrShowAction"); }
	public static void popAdShowAction() { Debug.Log("popAdShowAction"); }
	public static void gameOffersShowAction() { Debug.Log("gameOffersShowAction"); }
	public static void adDetailShowAction() { Debug.Log("adDetailShowAction"); }
	public static void feedbackShowAction() { Debug.Log("feedbackShowAction"); }
	public static void GetPoints() { Debug.Log("GetPoints"); }
	public static void ad(Transform place) { Debug.Log("ad"); }
	public static void bg() { Debug.Log("bg"); }
	public static void BuyGoods(int amount) { Debug.Log("BuyGoods"); }
	public static string getConfigOnLine() { return string.Empty; }
}
