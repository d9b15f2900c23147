/*
 * On click, destroys whichever object is assigned to lifeScroll.
 */
using UnityEngine;

public class BLCloseLifeScroll : MonoBehaviour {
	
	public GameObject lifeScroll;
	
	void OnClick () {
		NGUITools.Destroy(lifeScroll);
	}
}
