// Part of the plain stand-in for the Unity engine: EngineHost, what only the host calls (frames, input, scenes, GUI labels). Unity has no such class.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine stand-in: it registers scene builders, runs frames and feeds input.
    ///
    /// One frame (Step) runs, in order:
    ///  1. input given since the last frame is applied (GetMouseButtonDown/Up, GetKeyDown for this frame);
    ///  2. pending Awake/OnEnable of objects that became active;
    ///  3. Start of behaviours not yet started;
    ///  4. physics, when timeScale is above 0: FixedUpdate, then one step of Time.fixedDeltaTime
    ///     (FrameTime * timeScale) moving rigidbodies, then OnCollisionEnter and OnTriggerEnter/Stay/Exit;
    ///  5. Update;
    ///  6. coroutines resume (yield null: the next frame; a yielded AsyncOperation or WWW: once it is done);
    ///  7. Invokes that are due;
    ///  8. LateUpdate;
    ///  9. OnGUI (the labels drawn are kept in GuiLabels);
    /// 10. scene loads in progress advance (LoadLevelAsync: 0 in its first frame, then 0.3, 0.6, 0.9, then loaded and done);
    /// 11. Destroy calls that are due take effect;
    /// 12. time advances: Time.time and timeSinceLevelLoad by FrameTime * timeScale, frameCount by one.
    /// </summary>
    public static class EngineHost
    {
        /// <summary>Seconds of one frame (unscaled).</summary>
        public static float FrameTime = 1f / 60f;

        /// <summary>Where PlayerPrefs are kept.</summary>
        public static string PrefsPath = "PlayerPrefs.txt";

        /// <summary>Everything the engine prints: Debug.Log, OpenURL, the Android bridge.</summary>
        public static Action<string> Print = Console.WriteLine;

        static List<string> lastLabels = new List<string>();

        /// <summary>The builder of a scene: it creates the scene's objects; they wake once it returns.</summary>
        public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;

        /// <summary>What Application.LoadLevel does: every root object not kept by DontDestroyOnLoad is destroyed at once, timeSinceLevelLoad restarts, and the scene's builder runs.</summary>
        public static void LoadScene(string name) => Engine.LoadScene(name);

        public static string CurrentScene => Engine.currentScene;

        /// <summary>Runs one frame (see the order above).</summary>
        public static void Step()
        {
            Engine.inFrame = true;
            Input.BeginFrame();
            Engine.FlushPending();
            Engine.RunStarts();
            if (Engine.timeScale > 0f)
            {
                Engine.CallOnAll("FixedUpdate");
                PhysicsWorld.Step(Time.fixedDeltaTime);
            }
            Engine.CallOnAll("Update");
            Engine.RunCoroutines();
            Engine.RunInvokes();
            Engine.CallOnAll("LateUpdate");
            GUI.labels.Clear();
            Engine.CallOnAll("OnGUI");
            lastLabels = new List<string>(GUI.labels);
            Engine.RunLoads();
            Engine.RunDestroys();
            float dt = Time.deltaTime;
            Engine.time += dt;
            Engine.timeSinceLevelLoad += dt;
            Engine.unscaledTime += FrameTime;
            Engine.frameCount++;
            Engine.inFrame = false;
        }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Runs ceil(seconds / FrameTime) frames.</summary>
        public static void RunSeconds(float seconds) => Step((int)Math.Ceiling(seconds / FrameTime - 1e-4));

        /// <summary>
        /// Destroys every object (DontDestroyOnLoad ones too) and clears the engine's state: time,
        /// timeScale, input, Invokes, coroutines, loads, GUI labels, physics, registered scenes, the
        /// PlayerPrefs cache (read again from PrefsPath) and deviceUniqueIdentifier.
        /// </summary>
        public static void Reset()
        {
            Engine.Reset();
            Input.Reset();
            PhysicsWorld.Reset();
            PlayerPrefs.Reset();
            RenderSettings.Reset();
            SystemInfo.deviceUniqueIdentifier = SystemInfo.DefaultDeviceId;
            GUI.labels.Clear();
            lastLabels = new List<string>();
        }

        /// <summary>Next frame: GetMouseButtonDown(0), and GetMouseButton(0) from then on.</summary>
        public static void Press() => Input.pressNext = true;

        /// <summary>Next frame: GetMouseButtonUp(0); the button is no longer held.</summary>
        public static void Release() => Input.releaseNext = true;

        /// <summary>Press, one frame, Release, one frame.</summary>
        public static void Tap()
        {
            Press();
            Step();
            Release();
            Step();
        }

        /// <summary>Press, then mousePosition.x moves by dx over five frames, then Release (frames are run).</summary>
        public static void Drag(float dx)
        {
            Press();
            Step();
            for (int i = 0; i < 5; i++)
            {
                Input.mouse = Input.mouse + new Vector3(dx / 5f, 0, 0);
                Step();
            }
            Release();
            Step();
        }

        /// <summary>Next frame: GetKeyDown(key).</summary>
        public static void KeyDown(KeyCode key) => Input.keysNext.Add(key);

        /// <summary>The labels drawn in the latest frame's OnGUI pass.</summary>
        public static List<string> GuiLabels => lastLabels;

        /// <summary>Root objects alive, active or not.</summary>
        public static List<GameObject> Roots() => Engine.Roots();
    }
}
