/*
 * Opens a mailto link whose subject holds the localized game name, the app version and a localized
 * suggestion tag.
 */
using UnityEngine;

public class BLContactUs : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick ()
	{
		string recipient = "support@mail.example";
		string subject = Localization.instance.Get("Crazy-Basketball");
		subject = subject + " android v" + DDAplication.getAppVersion() + " ";
		subject = subject + Localization.instance.Get("Suggestion");
		// EscapeURL encodes the subject so its spaces survive in the mailto query.
		string email = "mailto:" + recipient + "?subject=" + WWW.EscapeURL(subject);
		Application.OpenURL(email);
	}
}
