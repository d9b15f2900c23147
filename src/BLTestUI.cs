using UnityEngine;

/// <summary>
/// Looks up the player and judgment objects; nothing uses them yet.
/// </summary>
public class BLTestUI : MonoBehaviour
{
	BLPlayerShoot playerShoot;
	BLJudgment judgment;
	
	void OnGUI()
	{
	} // end OnGUI()

	// Use this for initialization
	void Start()
	{
		playerShoot = GameObject.Find("/Player").GetComponent<BLPlayerShoot>();
		// Found by name without a leading slash, unlike the other lookups, so it can match a
		// nested object.
		judgment = GameObject.Find("Judgment").GetComponent<BLJudgment>();
	} // end Start()
	
	// Update is called once per frame
	void Update()
	{
		
	} // end Update()
} // end class BLTestUI
