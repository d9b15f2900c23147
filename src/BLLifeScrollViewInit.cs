/*
 * Fills the send-lives or accept-lives list when a caller invokes Init. The title and labels are
 * chosen by isSend. One cell per friend in lives is created under the panel's grid, and finally
 * every entry is selected through the allButton's BLSelectLives.
 */
using System;
using UnityEngine;

public class BLLifeScrollViewInit : MonoBehaviour
{
	public UISprite titleSp;
	
	public UISysFontLabel allLabel;
	public UISysFontLabel sendRcvLabel;
	
	public UIPanel lifePanel;
	
	public GameObject prefabLifeCell;
	
	private UIGrid lifeGrid;
	
	// Use this for initialization
	public void Init(BLRcvLives lives, bool isSend)
	{
		titleSp.spriteName = isSend ? "lname_1" : "lname_2";
		titleSp.spriteName += BLDataShare.Instance.suffix;
		titleSp.MakePixelPerfect();
		
		allLabel.Text = Localization.instance.Get("All");
		allLabel.Update();
		
		sendRcvLabel.Text = isSend ? Localization.instance.Get("Send lives") : Localization.instance.Get("Accept lives");
		sendRcvLabel.Update();
		
		lifeGrid = lifePanel.GetComponentInChildren<UIGrid>();
		
		// A null friends array leaves the list empty, and selectAll still runs.
		for(int i = 0; lives.friends != null && i < lives.friends.Length; i ++) {
			
			GameObject goLifeCell = Instantiate(prefabLifeCell) as GameObject;
			goLifeCell.transform.parent = lifeGrid.transform;
			goLifeCell.transform.localPosition = new Vector3(0, 0, -1);
			goLifeCell.transform.localScale = new Vector3(1, 1, 1);
			// Each cell is named by the friend's uid, which ties the cell to that friend.
			goLifeCell.name = lives.friends[i].uid.ToString();
			
			// Removes the prefab's own UIPanel so the cell's widgets are drawn by the enclosing
			// panel.
			NGUITools.Destroy(goLifeCell.GetComponent<UIPanel>());
			
			UISysFontLabel friendNickLabel = goLifeCell.transform.Find("textLabel").GetComponent<UISysFontLabel>();
			if(isSend) {
				friendNickLabel.Text = String.Format(Localization.instance.Get("Send an extra life to {0:s}"), lives.friends[i].nick);
			}else{
				friendNickLabel.Text = lives.friends[i].nick +  "\n"+ Localization.instance.Get("Give you an extra life");
			}
			
			friendNickLabel.Update();
			
			// Asks the grid to lay out its children again after each addition.
			lifeGrid.repositionNow = true;
		}
		transform.Find("allButton").GetComponent<BLSelectLives>().selectAll();
	}
}
