using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuUI : MonoBehaviour
{
    [Header("Overall Settings")]
    public float uiSpeed;

    [Header("References")]
    public StateManager stateManager;
    public LevelProgression levelProg;
    public GameObject startButton;
    public RectTransform startHand;
    public SpawnTool spawntool;

    [Header("Windows")]
    public List<GameObject> windowContent = new List<GameObject>();
    public GameObject windowPrefab;

    [Header("Title")]
    public RectTransform titleMoveRect;
    public GameObject titleStartButton;

    // Hand
    [Header("Hand")]
    public float handSinMag;
    public float handSinFreq;

    // Pancake menu
    [Header("Pancake Menu")]
    public RectTransform pancakeMenuRect;
    public Text pancakeMenuText;

    // Pancake Menu Menus
    [Header("Pancake Menu Menus")]
    public GameObject pancakeMenuMenusMenu;
    public GameObject pancakeMenuMenusPause;

    [Header("Pancake Menu Pause")]
    public Text pancakeMenuPauseWaveText;

    // Pancake Button
    [Header("Pancake Button")]
    public Image pancakeButtonIcon;
    public Transform pancakeButtonInsideTransform;
    public RectTransform pancakeButtonRect;

    // Sprites
    [Header("Pancake Button Sprites")]
    public Sprite pancakeButtonPancakeSprite;
    public Sprite pancakeButtonCloseSprite;
    public Sprite pancakeButtonPauseSprite;
    public Sprite pancakeButtonPlaySprite;

    // Wave info box
    [Header("Wave Information Box")]
    public RectTransform waveInfoBoxRect;
    public GameObject waveInfoNew;
    public GameObject waveInfoUp;
    public Text waveInfoNewText;
    public Text waveInfoUpText;
    public float waveInfoBoxLength;

    // In game
    private bool inGame;

    // Title transition
    private float titleTransition;
    private float titleHideY = -Screen.height / 2f;
    private float titleShownY;

    // Hand transition
    private float handTransition;
    private float handSinOffset;

    // Pancake menu transition
    private float pancakeMenuTransition;
    private bool pancakeMenuDone = true;
    private bool pancakeMenuClosed = true;
    private float pancakeMenuClosedX = -Screen.width;
    private float pancakeMenuOpenX;

    // Pancake Button state
    private bool pancakeButtonUpdating;
    private Sprite pancakeButtonUpdatedSprite;
    private float pancakeButtonFill;
    private float pancakeButtonTransition;

    // Wave info active
    private bool waveInfoActive;

    // Wave info box transition
    private float waveInfoTransition;
    private float waveInfoHideY = Screen.height / 8f;
    private float waveInfoShownY;
    public int waveInfoHighestWave;

    // Windows
    public List<WindowController> windows = new List<WindowController>();
    [HideInInspector]
    public bool windowOpen;
    public WindowController focusOnMe;
    public int amountOfCredits;

    public BackgroundController boolHolder; //this is for restart - holds coolean for space backround so no error message


    public GameObject spawnmanager; 

    void Awake()
    {
        // Set time scale back to normal 
        Time.timeScale = 1f;

        spawntool = spawnmanager.GetComponent<SpawnTool>();
        
        // Make sure that tutorial does not hide pause button
        if (stateManager.CurrentState == StateManager.GameState.TUTORIAL) {
            pancakeButtonTransition = 1;
        }

        // Make windows
        for (int i = 0; i < windowContent.Count; i++)
        {
            // Make prefab
            GameObject windowToBe = Instantiate(windowPrefab, transform.gameObject.transform);
            windowToBe.SetActive(false);

            // Add to list of windows
            windows.Add(windowToBe.GetComponent<WindowController>());
            windows[i].menuUI = this;
            windows[i].windowContent = windowContent[i];
        }
    }

    void Update()
    {
        // NOTE: Used to hide the start button after clicking on it
        if (pancakeMenuClosed)
            startButton.SetActive(true);
        else
            startButton.SetActive(false);

        // Hand transition
        // Hide if in game, or windows are open, or pancake menu is open
        if (inGame || windowOpen || !pancakeMenuClosed)
        {
            handTransition = Mathf.Lerp(handTransition, 0, uiSpeed * Time.unscaledDeltaTime);
        } else
        {
            handTransition = Mathf.Lerp(handTransition, 1, uiSpeed * Time.unscaledDeltaTime);
        }

        // Hand sin offset
        handSinOffset = Mathf.Sin(handSinFreq * Time.time) * handSinMag;

        // Keep hand on screen
        startHand.anchoredPosition = new Vector2(0, Mathf.Lerp(Screen.height, 0, handTransition) + (handSinOffset * Screen.height));

        // Title transition
        titleHideY = -Screen.height / 2f;
        if (inGame || windowOpen)
        {
            titleTransition = Mathf.Lerp(titleTransition, 1, uiSpeed * Time.unscaledDeltaTime);
        } else
        {
            titleTransition = Mathf.Lerp(titleTransition, 0, uiSpeed * Time.unscaledDeltaTime);
        }

        // Title ui transitions
        titleMoveRect.anchoredPosition = new Vector2(0, Mathf.Lerp(titleShownY, titleHideY, titleTransition));

        // Pancake button transition
        if (windowOpen || stateManager.CurrentState == StateManager.GameState.GAME_OVER || stateManager.CurrentState == StateManager.GameState.TUTORIAL || stateManager.CurrentState == StateManager.GameState.LEVEL_LOST)
        {
            pancakeButtonTransition = Mathf.Lerp(pancakeButtonTransition, 1, uiSpeed * Time.unscaledDeltaTime);
        } else
        {
            pancakeButtonTransition = Mathf.Lerp(pancakeButtonTransition, 0, uiSpeed * Time.unscaledDeltaTime);
        }

        // Pancake button ui transitions
        // Shown in left
        pancakeButtonRect.anchoredPosition = new Vector2(Mathf.Lerp(0, -Screen.width, pancakeButtonTransition), 0);

        // Wave info box transition
        waveInfoHideY = Screen.height / 8f;

        // Only show wave info box if menu is closed 
        if (waveInfoActive && pancakeMenuClosed)
        {
            // Slide in
            waveInfoTransition = Mathf.Lerp(waveInfoTransition, 1, uiSpeed * Time.unscaledDeltaTime);
        } else
        {
            // Slide out
            waveInfoTransition = Mathf.Lerp(waveInfoTransition, 0, uiSpeed * Time.unscaledDeltaTime);
        }

        // Wave box ui transitions
        waveInfoBoxRect.anchoredPosition = new Vector2(0, Mathf.Lerp(waveInfoHideY, waveInfoShownY, waveInfoTransition));

        // Pancake menu transition
        pancakeMenuClosedX = -Screen.width;

        // Do not stop transitioning if windows are open
        if (!windowOpen)
        {
            pancakeMenuDone = false;
        }

        // Transition only if it still needs to transition
        if (!pancakeMenuDone || windowOpen)
        {
            // Transition closed
            if (pancakeMenuClosed || windowOpen)
            {
                pancakeMenuTransition = Mathf.Lerp(pancakeMenuTransition, 0, uiSpeed * Time.unscaledDeltaTime);

                // Finish transition
                if (pancakeMenuTransition <= .01f && !windowOpen)
                {
                    pancakeMenuDone = true;
                }
            } else
            {
                // Transition open
                pancakeMenuTransition = Mathf.Lerp(pancakeMenuTransition, 1, uiSpeed * Time.unscaledDeltaTime);

                // Finish transition
                if (pancakeMenuTransition >= .99f)
                {
                    // Set pancake menu as done
                    pancakeMenuDone = true;
                }
            }

            // Pancake menu ui transitions
            pancakeMenuRect.anchoredPosition = new Vector2(Mathf.Lerp(pancakeMenuClosedX, pancakeMenuOpenX, pancakeMenuTransition), 0);
        } else
        {
            // Make sure position is at final position
            if (pancakeMenuClosed)
            {
                pancakeMenuRect.anchoredPosition = new Vector2(pancakeMenuClosedX, 0);
            } else
            {
                pancakeMenuRect.anchoredPosition = new Vector2(pancakeMenuOpenX, 0);
            }
        }

        // Transition pancake button
        if (pancakeButtonUpdating)
        {
            // Fill the circle
            pancakeButtonFill = Mathf.Lerp(pancakeButtonFill, 1, uiSpeed * 2 * Time.unscaledDeltaTime);

            // Change the sprite
            if (pancakeButtonFill >= .99f)
            {
                pancakeButtonIcon.sprite = pancakeButtonUpdatedSprite;

                // Done updating
                pancakeButtonUpdating = false;
            }
        } else
        {
            // Empty the circle
            pancakeButtonFill = Mathf.Lerp(pancakeButtonFill, 0, uiSpeed * 2 * Time.unscaledDeltaTime);
        }

        // Pancake button scale
        pancakeButtonInsideTransform.localScale = new Vector3(pancakeButtonFill, pancakeButtonFill, 1);
    }
    
    // Start game!
    public void startGame()
    {
        // Only if no window is open and game is not started yet
        if (!windowOpen && !inGame)
        {
            inGame = true;

            // Update button
            UpdatePancakeButton(pancakeButtonPauseSprite);

            // Start the spawning
            titleStartButton.SetActive(false);
            spawntool.GetDistance();
        }
    }

    // Close/Open pancake menu
    public void UpdatePancakeMenu()
    {
        // Only if no windows are open and game is running
        if (!windowOpen && (stateManager.CurrentState != StateManager.GameState.GAME_OVER && stateManager.CurrentState != StateManager.GameState.TUTORIAL && stateManager.CurrentState != StateManager.GameState.LEVEL_LOST))
        {
            // Update menu
            pancakeMenuClosed = !pancakeMenuClosed;

            // If menu is now closed
            if (pancakeMenuClosed)
            {
                // Game started
                if (inGame)
                {
                    // Update menu
                    UpdatePancakeMenuTitle("Paused");
                    pancakeMenuMenusMenu.SetActive(false);
                    pancakeMenuMenusPause.SetActive(true);

                    // Update button
                    UpdatePancakeButton(pancakeButtonPauseSprite);
                    
                    // Check if using background controller or ship controller
                    if (StateManager.instance.backgroundMovement)
                    {
                        stateManager.CurrentState = StateManager.GameState.GAME_START;
                    } else
                    {
                        stateManager.CurrentState = StateManager.GameState.GAME_PLAY;
                    }

                    // Resume the game
                    Time.timeScale = 1.0f;
                }
                else
                {
                    // Update menu
                    UpdatePancakeMenuTitle("Menu");
                    pancakeMenuMenusMenu.SetActive(true);
                    pancakeMenuMenusPause.SetActive(false);
                    UpdatePancakeButton(pancakeButtonPancakeSprite);
                }
            }
            else
            {
                // Game started
                if (inGame)
                {
                    // Update menu
                    UpdatePancakeMenuTitle("Paused");
                    pancakeMenuMenusMenu.SetActive(false);
                    pancakeMenuMenusPause.SetActive(true);

                    // Update button
                    UpdatePancakeButton(pancakeButtonPlaySprite);

                    // Stop the game!
                    stateManager.CurrentState = StateManager.GameState.GAME_PAUSE;

                    // Pause the game
                    Time.timeScale = 0;
                }
                else
                {
                    // Update menu
                    UpdatePancakeMenuTitle("Menu");
                    pancakeMenuMenusMenu.SetActive(true);
                    pancakeMenuMenusPause.SetActive(false);

                    // Update button
                    UpdatePancakeButton(pancakeButtonCloseSprite);
                }
            }

            // Menu transition
            pancakeMenuDone = false;
        }
    }

    // Update pancake menu title
    public void UpdatePancakeMenuTitle(string title)
    {
        pancakeMenuText.text = "" + title;
    }

    // Update pancake button
    public void UpdatePancakeButton(Sprite newSprite)
    {
        // Prepare to update button
        pancakeButtonUpdatedSprite = newSprite;
        pancakeButtonUpdating = true;
    }

    // Wave info box
    public void ShowWaveInfo()
    {
        // Activate box
        waveInfoActive = true;

        // Update text
        waveInfoUpText.text = "Wave " + (levelProg.CurrentLevel + 1);

        // Update highest wave
        if (waveInfoHighestWave < levelProg.CurrentLevel)
        {
            waveInfoHighestWave = levelProg.CurrentLevel;
        }

        waveInfoNewText.text = waveInfoUpText.text;
        pancakeMenuPauseWaveText.text = waveInfoUpText.text;

        // NOTE: Special case, make slightly different
        if (levelProg.CurrentLevel == 0)
        {
            waveInfoNew.SetActive(true);
            waveInfoUp.SetActive(false);
        } else
        {
            waveInfoNew.SetActive(false);
            waveInfoUp.SetActive(true);
        }

        // Disable ui after a certain amount of time
        Invoke("HideWaveInfo", waveInfoBoxLength);
    }

    public void HideWaveInfo()
    {
        // Deactivate box
        waveInfoActive = false;
    }

    public void ResetSaveFile()
    {
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        GlobalControl.Instance.tutorialActive = true;
    }

    public void Restart()
    {
        Time.timeScale = 1f;
        stateManager.CurrentState = StateManager.GameState.GAME_START;
        waveInfoHighestWave = 0;
        BackgroundController.instance.isRestarting = true;

        BackgroundController.instance.ResetBackgrounds();
        boolHolder = GameObject.Find("UIManager").GetComponent<BackgroundController>(); // script linked to true bool 
        boolHolder.spaceActive = false; //so if we are in space at start we won't get an error 
        boolHolder.ResetNums(); // reset the speeds so there's no issue
        Debug.Log("space active: " + boolHolder.spaceActive); // shld now becaome false
        Debug.Log("restart function called");
    }

    // Open a window
    public void OpenWindow(string windowName)
    {
        for (int i = 0; i < windows.Count; i++)
        {
            if (windows[i].windowContent.name == windowName)
            {
                // Open window
                windows[i].Open();

                // Check if windows to hide
                if (focusOnMe == null)
                {
                    focusOnMe = windows[i];
                } else
                {
                    focusOnMe.Hide();
                }

                // Window opened
                windowOpen = true;

                // No more need to check
                return;
            }
        }
    }

    public void BackToMenu()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
