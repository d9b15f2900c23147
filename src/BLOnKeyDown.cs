using UnityEngine;

/// <summary>
/// The back key opens the exit dialog.
/// </summary>
public class BLOnKeyDown : MonoBehaviour
{
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			DDAplication.showExitConfirmDlg();
		}
	}
}
