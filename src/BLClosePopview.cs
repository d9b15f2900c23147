using UnityEngine;

public class BLClosePopview : MonoBehaviour {
	
	public GameObject popView;


	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick ()
	{
		NGUITools.Destroy(popView);
	}
}
