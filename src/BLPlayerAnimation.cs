/*
 * MonoBehaviour with empty Start and Update methods; it adds no behavior.
 */
using UnityEngine;

public class BLPlayerAnimation : MonoBehaviour 
{
	void Start () 
	{
		
	}
	
	void Update () 
	{
	
	}
}
