/*
 * Counts Inc calls in a saved RateInfo and shows the SetRate window whenever the count reaches
 * CountToShowSetRate, until the comment button sets Rated, after which Inc does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetRate : MonoBehaviour
{
    public static SetRate Instance;
    public GameObject SetRateObject;
    public Button btnComment;
    public comment Comment;
    public int CountToShowSetRate = 3;
    RateInfo r = new RateInfo();

    void Start()
    {
        Instance = this;
        if (btnComment != null)
            btnComment.onClick.AddListener(delegate ()
            {
                SetRated();
            });
    }

    void SetRated()
    {
        Comment.setComment();
        r.Reload();
        r.Rated = true;
        r.Save();
    }

    public void Inc()
    {
        r.Reload();
        if (r.Rated)
            return;
        r.Count++;
        if (r.Count == CountToShowSetRate)
        {
            SceneAndWindowController.Instance.Show("SetRate");
            // Resetting repeats the prompt, for example on every third call with the default 3.
            r.Count = 0;
        }
        r.Save();
    }

    public void OnDestroy()
    {
        Instance = null;
    }

}
