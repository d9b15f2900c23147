/*
 * Static ad facade whose public methods each forward unchanged to the same-named DDADAndroid
 * method; giftsFromTJ ignores its message and does nothing.
 */
using UnityEngine;

public class DDAD : MonoBehaviour
{
	public DDAD()
	{
		
	}
	
	public static void loadAD() {
		DDADAndroid.loadAD();
	}
	
	public static void removeAD() {
		DDADAndroid.removeAD();
	}
	
	public static void showAD(bool show) {
		DDADAndroid.showAD (show);
	}
	
	public static void moveAdTop(){
		DDADAndroid.moveAdTop ();
	}
	
	public static void moveAdBottom(){
		DDADAndroid.moveAdBottom ();
	}
	
	public static void showTJ(){
		DDADAndroid.showTJ ();
	}

	private void giftsFromTJ(string message){
	}

}// end class DDAD
