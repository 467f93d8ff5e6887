/*
 * Execute passes its string to every subscribed handler and does nothing when none is subscribed.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour
{
    public delegate void ExecuteAnimationEvent(string Param);

    public event ExecuteAnimationEvent OnExecuteAnimationEvent;

    public void Execute(string Param)
    {
        if (OnExecuteAnimationEvent != null)
        {
            OnExecuteAnimationEvent(Param);
        }
    }
}
