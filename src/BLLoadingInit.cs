using UnityEngine;
using System.Collections;

/// <summary>
/// The Loading scene: loads the scene named in BLDataShare.Instance.sceneName.
/// </summary>
public class BLLoadingInit : MonoBehaviour
{
	void Start () {
		StartCoroutine(LoadScene());
	}

	IEnumerator LoadScene()
	{
		async = Application.LoadLevelAsync(BLDataShare.Instance.sceneName);
		yield return async;
	}

	AsyncOperation async;
}
