/*
 * Content for the game-over window. Its buttons act through the parent WindowController's MenuUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverController : MonoBehaviour
{
    public WindowController window;
    [SerializeField] public Text waveText;
    [SerializeField] public Text noteText;
    void Awake()
    {
        window = GetComponentInParent<WindowController>();
    }

// Update is called once per frame
    void Update()
    {
        // The stored highest wave is shown one higher, so a stored 0 reads "Wave 1".
        waveText.text = "Wave " + (window.menuUI.waveInfoHighestWave + 1);
    }
    /// <summary>
    /// Hides the window and clears MenuUI's open-window and focus state before returning to the
    /// menu. Home returns without clearing them.
    /// </summary>
    public void Restart()
    {
        window.gameObject.SetActive(false);
        window.menuUI.windowOpen = false;
        window.menuUI.focusOnMe = null;
        window.menuUI.BackToMenu();
    }
    public void Home()
    {
        window.menuUI.BackToMenu();
    }
    public void Shop()
    {
        window.menuUI.OpenWindow("Shop");
    }
}
