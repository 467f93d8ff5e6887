// Part of the plain stand-in for the Unity engine: Animator (parameters only, no clips) and StateMachineBehaviour.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keeps the animation parameters; nothing is played. Animation events are SendMessage calls by the host.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public struct AnimatorStateInfo { }

    /// <summary>A script on an animator state; the host calls OnStateExit as the state would end.</summary>
    public abstract class StateMachineBehaviour
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
