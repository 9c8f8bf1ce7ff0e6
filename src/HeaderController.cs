/*
 * Fills a header row's text from its option name. The header named "Notes" instead shows the saved
 * Credits count, refreshed every frame so purchases appear at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeaderController : ShopObjectController
{
    [SerializeField] public Text headerText;

    private void Start()
    {
        headerText = GetComponentInChildren<Text>();
        if (headerText != null && baseObject != null )
        {
            if (baseObject.optionName == "Notes")
            {
                UpdateNotes();
            }
            else{
            
                headerText.text = baseObject.optionName;
            }
        }
    }
    private void Update()
    {
        if(headerText != null && baseObject != null && baseObject.optionName == "Notes")
        {
            UpdateNotes();
        }
    }

    private void UpdateNotes()
    {
        headerText.text = PlayerPrefs.GetInt("Credits").ToString() + " Notes";
    }
}
