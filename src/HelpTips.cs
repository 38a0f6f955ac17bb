/*
 * Runs a step-by-step tutorial. Start disables game input, collects the children tagged HelpTip in
 * hierarchy order and shows only the first. Each NextItem call advances one tip, and after the
 * last it re-enables input, shows the drag tip, sets tutorial mode and hides this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpTips : MonoBehaviour 
{
    private List<GameObject> tips;
    private int c;
    public GameObject DragTip;
	// Use this for initialization
	void Start () 
    {
        tips = new List<GameObject>();
        MainControl.Instance.DisableInput();

        for(int i = 0; i < transform.childCount;i++)
        {
            GameObject child= transform.GetChild(i).gameObject;
            if(child.tag == "HelpTip")
            {
                tips.Add(child);
            }
        }

        c = 0;

        for(int i = 1; i < tips.Count;i++)
        {
            tips[i].SetActive(false);
        }
        // Needs at least one HelpTip child, since index 0 is read unconditionally.
        tips[c].SetActive(true);

	}
	
    public void NextItem()
    {
        if(c < tips.Count - 1)
        {
            tips[c].SetActive(false);
            tips[c + 1].SetActive(true);
            c++;
        }
        else
        {
            MainControl.Instance.EnableInput();
            DragTip.SetActive(true);
            MainControl.Instance.tutorialMode = true;
            this.gameObject.SetActive(false);
        }
    }
}
