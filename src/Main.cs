/*
 * Holds a static HostPrefab reference that nothing here assigns; Start and Update are empty.
 */
using UnityEngine;

public class Main : MonoBehaviour {

	public static GameObject HostPrefab;

	void Start () {
	}
	
	void Update () {
	
	}
}
