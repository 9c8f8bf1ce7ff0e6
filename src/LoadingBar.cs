using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingBar : MonoBehaviour
{

    public Image loadingBar; 
    private AsyncOperation async;

    //Allows a loading bar to pop up before loading the the game scene so the user is kept informed on the progress of the game starting 
    void Update()
    {
        if(async != null)
        {
            loadingBar.fillAmount = async.progress;
        }   
    }

    //used for the "play" button so "async" can take place
    public void LoadGame()
    {
        async = SceneManager.LoadSceneAsync("MainScene");
    }
}
