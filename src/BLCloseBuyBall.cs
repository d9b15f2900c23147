/*
 * Closes the ball shop on click by destroying the object tagged buyBallViewTag.
 */
using UnityEngine;

public class BLCloseBuyBall : MonoBehaviour {
	
	void OnClick () {
		NGUITools.Destroy(GameObject.FindGameObjectWithTag("buyBallViewTag"));
	}
}
