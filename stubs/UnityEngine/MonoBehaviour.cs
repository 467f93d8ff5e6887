// Part of the plain stand-in for the Unity engine: MonoBehaviour (messages by name, Invoke, coroutines) and Coroutine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A game script. The engine calls Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate,
    /// OnGUI, OnDisable, OnDestroy, OnTriggerEnter/Stay/Exit and OnCollisionEnter by name (public
    /// or private). Made with `new` it is a plain object with no gameObject.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal override void EngineAwake() => Engine.CallMessage(this, "Awake");
        internal override void EngineOnEnable() => Engine.CallMessage(this, "OnEnable");
        internal override void EngineOnDisable() => Engine.CallMessage(this, "OnDisable");
        internal override void EngineOnDestroy() => Engine.CallMessage(this, "OnDestroy");
        internal override void EngineDeactivated() => Engine.StopCoroutines(this);

        /// <summary>Calls the named method after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);

        /// <summary>Calls the named method after time seconds, then every repeatRate seconds, until the object is destroyed.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);

        /// <summary>Drops this behaviour's pending Invokes of the named method.</summary>
        public void CancelInvoke(string methodName) => Engine.RemoveInvokes(this, methodName);

        /// <summary>Runs the routine to its first yield now; it goes on in later frames while the object is active.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    /// <summary>A running coroutine: a stack of routines (a yielded IEnumerator runs inside it).</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal int YieldFrame;
        internal bool Done;
    }
}
