using UnityEngine;

public class BLClickPopYes : MonoBehaviour
{
	public clickPopViewButton clickDelegate;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{

	}

	void OnClick ()
	{
		if (clickDelegate != null)
		{
			clickDelegate (true);
		}
	}
}
