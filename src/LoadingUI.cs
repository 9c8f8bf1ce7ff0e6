/*
 * Shows a loading screen while the scene named in sceneToLoad loads additively in the background.
 * Timed Invoke calls slide a facts panel up from below and a second panel down from above. Once
 * the load is done and the full wait has passed, the background slides left and this screen's own
 * scene is unloaded. Update drives all movement from slide values that Lerp eases from 0 toward 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingUI : MonoBehaviour
{
    // References
    public string sceneToLoad;
    public RectTransform spinner;

    // Settings
    public float uiSpeed;

    // Tyley Facts
    public Text tyleyFactsText;
    public RectTransform tyleyFactsRect;
    public float timeToTylerFacts;
    private bool tyleyFactsAppear;
    private float tyleyFactsSlide;

    // Mass DiGI
    public RectTransform daltaBexRect;
    public float timeToDaltaBex;
    private bool daltaBexAppear;
    private float daltaBexSlide;

    // Final timer
    public float extraWaitTime;
    private float waitTime;
    private bool waitOverPlz;

    // References
    public List<string> tyleyFacts = new List<string>();
    public RectTransform background;
    
    // Background slide
    private float backgroundSlide;

    // Async loading
    private AsyncOperation async;
    /// <summary>
    /// Captured in Start before the additive load begins, so it refers to the loading screen's
    /// scene.
    /// </summary>
    private Scene meScene;

    /// <summary>
    /// The list must hold at least one fact, because Random.Range(0, 0) returns 0 and indexing an
    /// empty list throws.
    /// </summary>
    void Awake()
    {
        // Set up
        tyleyFactsText.text = tyleyFacts[Random.Range(0, tyleyFacts.Count)];
    }

    void Start()
    {
        // Get scenes
        meScene = SceneManager.GetActiveScene();

        // Begin loading game scene
        async = SceneManager.LoadSceneAsync(sceneToLoad, LoadSceneMode.Additive);

        // Set up times
        waitTime += timeToDaltaBex + timeToTylerFacts + extraWaitTime;

        // Invoke times
        Invoke("TyleyFacts", timeToTylerFacts);
        Invoke("DaltaBex", timeToDaltaBex);
        // The wait is the sum of all three times, so with 1, 2 and 3 seconds WaitOver fires at 6
        // seconds.
        Invoke("WaitOver", waitTime);
    }

    void Update()
    {
        // Transitions
        if (!async.isDone || !waitOverPlz)
        {
            // Transition
            if (tyleyFactsAppear)
                tyleyFactsSlide = Mathf.Lerp(tyleyFactsSlide, 1, uiSpeed * Time.deltaTime);
            if (daltaBexAppear)
                daltaBexSlide = Mathf.Lerp(daltaBexSlide, 1, uiSpeed * Time.deltaTime);
        }
        else if (waitOverPlz)
        {
            // Transition background on top
            backgroundSlide = Mathf.Lerp(backgroundSlide, 1, uiSpeed * Time.deltaTime);
            // Lerp with a per-frame factor only approaches 1, so without this threshold the unload
            // would never start.
            if (backgroundSlide > .99)
            {
                // Unload scene once; this object goes with it
                SceneManager.UnloadSceneAsync(meScene);
                // Stopping Update means UnloadSceneAsync is requested only once.
                enabled = false;
            }
        }

        // Update positions
        tyleyFactsRect.anchoredPosition = new Vector2(0, Mathf.Lerp(-Screen.height, 0, tyleyFactsSlide));
        daltaBexRect.anchoredPosition = new Vector2(0, Mathf.Lerp(Screen.height, 0, daltaBexSlide));
        // At a slide of 1 the background sits 1.5 screen widths to the left.
        background.anchoredPosition = new Vector2(Mathf.Lerp(0, -Screen.width*1.5f, backgroundSlide), 0);
        spinner.Rotate(uiSpeed * Vector3.forward);
    }

    private void WaitOver()
    {
        // Triggers transition for background
        waitOverPlz = true;
    }

    // Show Tyley Facts
    private void TyleyFacts()
    {
        tyleyFactsAppear = true;
    }

    // Show DaltaBex
    private void DaltaBex()
    {
        daltaBexAppear = true;
    }
}
