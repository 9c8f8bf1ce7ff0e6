/*
 * Content for the end-of-run window. Each frame it writes the highest wave and a fixed closing
 * message. Its Restart, Home and Shop buttons act through the parent window's MenuUI, just as the
 * game-over window's do.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndGameController : MonoBehaviour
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
        waveText.text = "Wave " + (window.menuUI.waveInfoHighestWave + 1);
        // The message is rewritten every frame, so any text set on noteText elsewhere is
        // overwritten.
        noteText.text = "Tylee has a fear oh heights, so she is gonna head back down now. Come back later for more levels!";
    }
    /// <summary>
    /// Clears MenuUI's window state before going back; Home below skips this.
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
