using UnityEngine;

/// <summary>
/// The coin store panel ("StorePanel"). Items 1 to 4 buy the coin packs and item 5 removes the
/// ads; btnNoAdCode tells IAP where the no-ads purchase came from: 0 store, 1 popup, 2 settings.
/// </summary>
public class Store : MonoBehaviour {

	public static bool CoinsBuyed = false;
	public static int btnNoAdCode = 0;

	public void OnShowStore () {
		GetComponent<TweenScale> ().PlayForward ();
	}

	public void OnItem1 () {
		Buy (IAP.coins50);
	}

	public void OnItem2 () {
		Buy (IAP.coins200);
	}

	public void OnItem3 () {
		Buy (IAP.coins500);
	}

	public void OnItem4 () {
		Buy (IAP.coins1000);
	}

	public void OnItem5 () {
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		btnNoAdCode = 0;
		Game.iap.BuyNonConsumable ();
	}

	void Buy (string id) {
		GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
		Game.iap.BuyConsumable (id);
	}
}
