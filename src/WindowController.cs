/*
 * Animated popup window coordinated by MenuUI. Start instantiates the content prefab into the
 * content area, makes it the scroll view's content, and takes the header name from the prefab's
 * name. Open sets the header, swaps in a restart icon for "Game Over", hides the credit display
 * outside "Shop", and restarts the scale-up. Update then eases the scale from 0.75 to 1 using
 * unscaled time, so it still runs when Time.timeScale is 0. Close hands focus back to MenuUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowController : MonoBehaviour
{
    [Header("References")]
    public MenuUI menuUI;
    public GameObject windowContentArea;
    public GameObject windowNoteDisplay;
    public Text windowNoteDisplayText;
    public Image windowCloseIcon;
    public Sprite restartIcon;
    public ScrollRect scrollRect;
    [Header("Information")]
    public string windowHeaderName;
    public GameObject windowContent;
    private RectTransform windowRect;
    private float windowScaleTransition;
    private Text windowHeaderText;
    /// <summary>
    /// Scale the window pops in from; Update blends from here to full size as windowScaleTransition
    /// goes from 0 to 1.
    /// </summary>
    private float windowScaleSizeStart = 0.75f;
    void Awake()
    {
        windowRect = GetComponent<RectTransform>();
        windowHeaderText = GetComponentInChildren<Text>();
    }
    void Start()
    {
        if(windowContent != null)
        {
            scrollRect.content = Instantiate(windowContent, windowContentArea.transform).GetComponent<RectTransform>();
            windowHeaderName = windowContent.name;
        }
    }
    void Update()
    {
        // Each frame covers a fixed share of the remaining distance to 1. Example: uiSpeed 5 and a
        // 0.016 s frame move 0.16 of the gap.
        windowScaleTransition = Mathf.Lerp(windowScaleTransition, 1, menuUI.uiSpeed * 2 * Time.unscaledDeltaTime);
        windowRect.localScale = new Vector3(Mathf.Lerp(windowScaleSizeStart, 1, windowScaleTransition), Mathf.Lerp(windowScaleSizeStart, 1, windowScaleTransition), 1);
        if (windowNoteDisplay.activeSelf)
        {
            windowNoteDisplayText.text = PlayerPrefs.GetInt("Credits").ToString();
        }
    }
    public void Close()
    {
        // Closing the game-over window also returns to the menu before the window hides.
        if (windowHeaderName == "Game Over")
        {
            menuUI.BackToMenu();
        }
        gameObject.SetActive(false);
        bool hideMe = false;
       // This window is already inactive here, so the loop only finds other windows in MenuUI's
       // list that are still showing.
       for (int i = 0; i < menuUI.windows.Count; i++)
       {
           if (menuUI.windows[i].gameObject.activeSelf)
           {
               hideMe = true;
           }
       }
       if (!hideMe)
       {
           if (menuUI.focusOnMe == this)
           {
               menuUI.windowOpen = false;
               menuUI.focusOnMe = null;
           }
           else
           {
               // When no window is left open and this is not the focus window, the focus window is
               // reopened, so closing a secondary window returns to it.
               menuUI.focusOnMe.Open();
           }
       }
    }

    public void Open()
    {
        windowHeaderName = windowContent.name; 
        if(windowHeaderName == "Game Over")
            {
                windowCloseIcon.sprite = restartIcon;
            }
            if(windowHeaderName != "Shop")
            {
                windowNoteDisplay.SetActive(false);
            }
        windowHeaderText.text = windowHeaderName;
        // Resetting to 0 and applying one step right away makes the window appear near 0.75 scale,
        // not at the size it had when last closed.
        windowScaleTransition = 0;
        windowScaleTransition = Mathf.Lerp(windowScaleTransition, 1, menuUI.uiSpeed * 2 * Time.unscaledDeltaTime);
        windowRect.localScale = new Vector3(Mathf.Lerp(windowScaleSizeStart, 1, windowScaleTransition), Mathf.Lerp(windowScaleSizeStart, 1, windowScaleTransition), 1);
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
