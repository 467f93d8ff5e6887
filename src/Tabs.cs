/*
 * Shows one GameObject from TabsContent at a time: SetPanel or, in the editor, each frame's
 * ActiveIndex hides the previous tab, shows the new one and raises OnChangedTabIndex with the new
 * and old index.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class Tabs : MonoBehaviour {

	public GameObject[] TabsContent;
    public Toggle[] TabButtons ;
	public int ActiveIndex = 0;

    [HideInInspector]
    public int OldActiveIndex = 0;

	public delegate void ChangeTabIndex(int NewIndex, int OldIndex);
	public event ChangeTabIndex OnChangedTabIndex;

    void Update()
    {

        // Edit mode only: TabButtons is resized to match TabsContent, so both arrays index the
        // same tabs.
        if (!Application.isPlaying)
        {
            if (TabButtons.Length != TabsContent.Length)
            {
                System.Array.Resize(ref TabButtons, TabsContent.Length);
            }

            if (TabsContent.Length > 0 && TabsContent[ActiveIndex] != null)
            {
                showTabs(ActiveIndex);
            }


        }

    }


	public void SetPanel(int Index)
	{
        ActiveIndex = Index;
		showTabs(Index);
	}
    
	void showTabs(int Active)
	{
		if (OldActiveIndex == Active)
			return;

		if (Active >= TabsContent.Length)
			return ;

		TabsContent[OldActiveIndex].gameObject.SetActive (false);
		TabsContent[Active].gameObject.SetActive (true);
    

        if (OnChangedTabIndex != null)
        {
            OnChangedTabIndex(Active,OldActiveIndex);
        }
        OldActiveIndex = Active;

        if(!Application.isPlaying)
            TabButtons[Active].isOn = true;
    }

    // Use this for initialization
    public void Awake () {

		// Awake treats the starting index as already shown, so its content's initial active state
		// comes from the scene.
		OldActiveIndex = ActiveIndex;
        

    }
}
