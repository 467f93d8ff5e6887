/*
 * Drives a loading screen from FC's OnFadeFinish event. When a fade-in ends, it loads LevelScene
 * asynchronously and shows the progress on a scrollbar; when a fade-out ends, it loads the Main
 * scene directly.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IntroEvents : MonoBehaviour
{
    public FadeIn FC;

    private bool startLoad;
    public Scrollbar progressBar;
    private AsyncOperation async;
    public OurScenes LevelScene;

    public void Start()
    {
        FC.OnFadeFinish += FC_OnFadeFinish;
    }

    private void FC_OnFadeFinish(FadeType FT)
    {
        if (FT == FadeType.FadeIn)
        {
            StartCoroutine(Loading());
        }
        if (FT == FadeType.FadeOut)
        {
            Application.LoadLevel("Main");
        }
    }

    public IEnumerator Loading()
    {
        // The scene is loaded by the enum member's name, so OurScenes names must match scene
        // names.
        async = Application.LoadLevelAsync(LevelScene.ToString());
        startLoad = true;
        progressBar.size = 0;
        yield return async;
    }

    private void Update()
    {
        // async is set only once Loading runs, and this guard keeps Update from reading it
        // earlier.
        if (!startLoad)
            return;

        // The bar never moves backwards.
        if (progressBar.size > async.progress)
            return;

        progressBar.size = async.progress;

        if (async.isDone)
            progressBar.size = 1;
    }
}
