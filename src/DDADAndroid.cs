/*
 * Bridges ad commands to the Java class named in JniCL: each public method calls a private helper
 * that opens an AndroidJavaClass handle, invokes one static Java method by name, and disposes the
 * handle when its using block ends.
 */
using UnityEngine;

// Android
public class DDADAndroid
{
	private const string JniCL = "com.cocos2d.fendetec.template.DDJni";

	static void _loadAD()
	{
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			obj.CallStatic ("loadAD");
		}
	} // end _loadAD()

	static void _removeAD()
	{
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			obj.CallStatic ("removeAD");
		}
	} // end _removeAD()

	static void _showAD(bool show)
	{
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			// The show flag travels as the Java call's only argument.
			obj.CallStatic ("showAD",show);
		}
	} // end _showAD()
	
	static void _moveAdTop()
	{
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			obj.CallStatic ("moveAdTop");
		}
	} // end _moveAdTop()
	
	static void _moveAdBottom()
	{
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			// The Java method called here is named moveAdDown, unlike the C# name.
			obj.CallStatic ("moveAdDown");
		}
	} // end _moveAdBottom()
	
	static void _showTJ() {
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			obj.CallStatic ("showTJ");
		}
	}
	
	public static void loadAD()
	{
		_loadAD();
	}
	
	public static void removeAD()
	{
		_removeAD();
	}
	
	public static void showAD(bool show)
	{
		_showAD(show);
	}
	
	public static void moveAdTop()
	{
		_moveAdTop();
	}
	
	public static void moveAdBottom()
	{
		_moveAdBottom();
	}
	
	public static void showTJ() {
		_showTJ();
	}
} // end class DDADAndroid
