/*
 * Holds references to one board cell's visual parts, which Buttons reads to rotate them and change
 * their alpha. On start it picks the arm sprite by screen DPI and asks Game to recompute
 * connections.
 */
using UnityEngine;

public class Cell : MonoBehaviour 
{
	public GameObject out1;
	public GameObject out2;
	public GameObject out3;
	public GameObject out4;
	public GameObject frame;
	public GameObject crossEl;
	public GameObject cross1;
	public GameObject cross2;
	public UISprite sprite;

	// Use this for initialization
	void Start () 
	{
		// A DPI below 10, including the 0 Unity reports when DPI is unknown, selects "halflinel1".
		out1.GetComponent<UISprite>().spriteName = Screen.dpi < 10 ? "halflinel1" : "halflinel";
		out2.GetComponent<UISprite>().spriteName = Screen.dpi < 10 ? "halflinel1" : "halflinel";
		out3.GetComponent<UISprite>().spriteName = Screen.dpi < 10 ? "halflinel1" : "halflinel";
		out4.GetComponent<UISprite>().spriteName = Screen.dpi < 10 ? "halflinel1" : "halflinel";
		Game.UpdateConnected ();
	}

	// Update is called once per frame
	void Update () 
	{
	}
}
