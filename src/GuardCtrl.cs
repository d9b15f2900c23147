using UnityEngine;

public class GuardCtrl : MonoBehaviour
{
	void Start()
	{
		// 添加回调函数
		AnimationEvent blockEvent = new AnimationEvent();
		// The event fires at 21/31 of the clip's length. The playback speed of 0.1 makes the clip
		// run ten times slower.
		blockEvent.time = (21.0f/31.0f);
		blockEvent.functionName = "TestShoot";
		animation["blockShot"].clip.AddEvent(blockEvent);
		
		// Debug
		animation["blockShot"].speed = 0.1f;
		
		animation.Stop();
		animation.Play();
	}

	// Update is called once per frame
	void Update()
	{
	}
	
	void TestShoot()
	{
	} // end TestShoot()
} // end class GuardCtrl
