/*
 * Loads a scene asynchronously while a scrollbar and optional text report its progress. The target
 * scene comes from the static Level, which is set before this scene opens, or from LevelScene when
 * Level is blank. Level is cleared once the load starts, so the next loader reads its own setting.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class loadScene : MonoBehaviour {
	public Text progressText;
	public Scrollbar progressBar;
    AsyncOperation async;
    public static string Level;
    public OurScenes LevelScene;
    public static Texture LoadPicture;
    public RawImage BackGround;
    public RawImage Forground;

    // Use this for initialization
    void Awake()
    {
        if(BackGround!=null)
        {

            // Forground must be assigned whenever BackGround is; both show the static LoadPicture.
            Forground.texture = BackGround.texture = LoadPicture;
        }
        if (StringExtention.IsNullEmptyWhiteSpace(Level))
            Level = LevelScene.ToString();
        StartCoroutine(Loading());
	}

    public IEnumerator Loading()
    {
        async = Application.LoadLevelAsync(Level);
        Level = null;
        progressBar.size = 0;
        yield return async;
    }
    void Update()
    {
        // The bar only moves forward. A progress of 0.45 shows "45 % ".
        if (progressBar.size > async.progress)
            return;
        if (progressText != null)
            progressText.text = (((int)(async.progress * 100))).ToString() + " % ";
        progressBar.size = async.progress;
    }
}
