/*
 * On click loads the buyBallView prefab from Resources and puts it under Panel at unit scale and z
 * of -2.
 */
using UnityEngine;

public class BLShowBuyBall : MonoBehaviour {

	void OnClick(){
		GameObject prefabBuy = (GameObject)Instantiate(Resources.Load("GUI/buyBallView"));
		prefabBuy.transform.parent = GameObject.Find("Panel").transform;            
		prefabBuy.transform.localScale = new Vector3(1f, 1f, 1f); 
		prefabBuy.transform.localPosition = new Vector3(0, 0, -2); 
	}
}
