using UnityEngine;

/// <summary>
/// Debug scene: the N button spawns a copy of the ball fired straight up at |g| m/s.
/// </summary>
public class TestPhysicBall : MonoBehaviour
{
	public Transform ball;
	
	private bool shootBall;

	/// <summary>
	/// |g|/2 is the apex height of a launch at |g| m/s, since v²/(2g) = g/2; the drawn line marks
	/// it.
	/// </summary>
	private float height;

	private void OnGUI()
	{
		if(GUI.Button(new Rect(0.0f, 0.0f, 50.0f, 50.0f), "N"))
		{
			shootBall = true;
		} // end if
	} // end OnGUI()

	// Use this for initialization
	void Start()
	{
		height = Mathf.Abs(Physics.gravity.y) / 2.0f;
	} // end Start()
	
	// Update is called once per frame
	void Update()
	{
		Debug.DrawLine(ball.position, ball.position + new Vector3(0.0f, height, 0.0f));

		Debug.DrawLine(ball.position + new Vector3(0.1f, 0.0f, 0.0f), ball.position + new Vector3(0.0f, 5.0f, 0.0f) + new Vector3(0.1f, 0.0f, 0.0f));
	} // end Update()

	void FixedUpdate()
	{
		if(shootBall == true)
		{
			shootBall = false;
			// Spawned in FixedUpdate so the velocity is applied on a physics step.
			Transform newBall = Instantiate(ball, ball.position, Quaternion.identity) as Transform;
			Rigidbody newBallRigid = newBall.GetComponent<Rigidbody>();
			
			float factor = 1.0f;
			Vector3 velocity = new Vector3(0.0f, Mathf.Abs(Physics.gravity.y)*factor, 0.0f);
			newBallRigid.velocity = velocity;
		} // end if
	} // end FixedUpdate()
} // end class TestPhysicBall
