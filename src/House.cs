/*
 * Presents one house in the shop and lets the player buy or select it, storing ownership under the
 * house's name and the choice under "CurrentHouse" in PlayerPrefs. UpdateState redraws the tile
 * from those keys. OnBuy either selects an owned house, or spends Shop.HOUSE_PRICE from "Money" to
 * unlock and select it and then refreshes every house in Shop.instance.houses, or opens the store
 * when money is short.
 */
using UnityEngine;

public class House : MonoBehaviour
{
	// Properies
	public string name;
	public UISprite houseSprite;
	public UISprite lockSprite;
	public UISprite checkSprite;
	public UISprite priceSprite;
	void Start () {
		UpdateState();
	}
	public void UpdateState()
	{
		checkSprite.enabled = PlayerPrefs.GetString ("CurrentHouse") == name;
		if(name=="house0")
			return;
		if(PlayerPrefs.HasKey(name))
		{
			houseSprite.color = Color.white;
			lockSprite.enabled = false;
			priceSprite.gameObject.SetActive(false);
			Shop.openedHousCount++;
		}
	}
	// Method
	public void OnBuy()
	{
		if (PlayerPrefs.HasKey (name)) {
			GameObject.Find ("Sound").GetComponent<Sound> ().PlayButton ();
			PlayerPrefs.SetString ("CurrentHouse", name);
            foreach (House h in Shop.instance.houses)
            {
                h.UpdateState();
            }
		} else {
			if(PlayerPrefs.GetInt("Money")>=Shop.HOUSE_PRICE)
			{
				GameObject.Find ("Sound").GetComponent<Sound> ().PlayHint ();
				PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money")-Shop.HOUSE_PRICE);
				GameObject.Find("MoneyLabel").GetComponent<UILabel>().text = PlayerPrefs.GetInt("Money").ToString();
				PlayerPrefs.SetString ("CurrentHouse", name);
				PlayerPrefs.SetInt (name, 1);
				// Each owned house other than house0 adds one during the refresh loop below, so
				// owning house1 and house2 gives 1 + 2 = 3 for the achievement check.
				Shop.openedHousCount = 1;
                foreach (House h in Shop.instance.houses)
                {
                    h.UpdateState();
                }
				Game.CheckAchievement ("AchHouses", Shop.openedHousCount, Shop.HOUS_COUNT, "ACHIEVEMENT_HOUSES_ID");
				GameObject.Find("GAv4").GetComponent<GoogleAnalyticsV4>().LogEvent("SHOP", "House unlocked", name, 1);
				if(Store.CoinsBuyed)
				{
					GameObject.Find("GAv4").GetComponent<GoogleAnalyticsV4>().LogEvent("SHOP", "Coins->House", "Coins->House", 1);
					Store.CoinsBuyed=false;
				}
			}
			else
			{
				Shop.instance.store.OnShowStore();
			}
		}
	}
}
