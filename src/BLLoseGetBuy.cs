using UnityEngine;

public class BLLoseGetBuy : MonoBehaviour
{
	BLJudgment judgment;
	public clickPopViewButton clickDelegate;

	// Use this for initialization
	void Start()
	{
		judgment = GameObject.Find("/Judgment").GetComponent<BLJudgment>();
		// The button always forwards true to the judgment's GetMoreCallback.
		clickDelegate = new clickPopViewButton(judgment.GetMoreCallback);
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	void OnClick()
	{
		if (clickDelegate!=null) 
		{
			clickDelegate(true);
		}
		// The popup is destroyed even when no delegate is set.
		Destroy(transform.parent.parent.parent.gameObject);
	}
}
