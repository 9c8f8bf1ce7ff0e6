/*
 * Button handler that finds the enclosing WindowController on Awake and asks its MenuUI to reset
 * the save file.
 */
using UnityEngine;

public class DeleteController : MonoBehaviour
{
    public WindowController window;
    void Awake()
    {
        window = GetComponentInParent<WindowController>();
    }
    public void Nuke()
    {
        window.menuUI.ResetSaveFile();
    }
}
