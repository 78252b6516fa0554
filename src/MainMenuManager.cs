/*
 * Runs the main menu. Play loads the train selection scene asynchronously behind a loading bar,
 * and the link buttons open store and social pages in the browser. Quit or the Escape key opens an
 * exit panel, whose answer either quits or closes it. Each button plays the shared click sound. On
 * enable the ad button is hidden when the AdPurchased preference is 1, and Start asks the ad
 * manager for a banner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class MainMenuManager : MonoBehaviour
{
    public GameObject AdBtn;

    public GameObject LoadingPanel;
    public Image LoadingPanelBar;
    public GameObject ExitPanel;
    private AsyncOperation asyncScene;

    [Header("Audio Sources")]
    public AudioSource BtnAudioSrc;
    public void PlayBtn()
    {
        BtnAudioSrc.PlayOneShot(BtnAudioSrc.clip);
        StartCoroutine(LoadNextScene());
        LoadingPanel.SetActive(true);
    }
    IEnumerator LoadNextScene()
    {
        asyncScene = SceneManager.LoadSceneAsync("01_TrainSelection");

        while (!asyncScene.isDone)
        {
            if (LoadingPanelBar)
            {
                LoadingPanelBar.fillAmount = asyncScene.progress;
            }
            yield return null;
        }

    }

    void OnEnable()
    {
        Debug.Log(PlayerPrefs.GetInt("AdPurchased"));
        // GetInt returns 0 for a key that was never set, so the button stays visible until 1 is
        // stored.
        if (PlayerPrefs.GetInt("AdPurchased") == 1)
        {
            Debug.Log("AdPrchased");
            AdBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Called with true to quit the application, or with false to close the panel and stay.
    /// </summary>
    public void Exit_Panel_Button_Pressed(bool quit)
    {
        if (quit)
        {
            // Application.Quit is ignored in the Unity Editor, so the panel stays open there.
            Application.Quit();
        }
        else
        {
            ExitPanel.SetActive(false);
        }

        BtnAudioSrc.PlayOneShot(BtnAudioSrc.clip);
    }
    public void MoreApps()
    {
        BtnAudioSrc.PlayOneShot(BtnAudioSrc.clip);
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en");
    }

    public void RateUs()
    {
        BtnAudioSrc.PlayOneShot(BtnAudioSrc.clip);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.train3D&hl=en");
    }

    public void FB()
    {
        BtnAudioSrc.PlayOneShot(BtnAudioSrc.clip);
        Application.OpenURL("https://web.facebook.com/examplestudio/");
    }

    public void Twitter()
    {
        BtnAudioSrc.PlayOneShot(BtnAudioSrc.clip);
        Application.OpenURL("https://twitter.com/example_studio");
    }



    public void AdsPuchase()
    {
        BtnAudioSrc.PlayOneShot(BtnAudioSrc.clip);

    }

    public void Quit()
    {
        BtnAudioSrc.PlayOneShot(BtnAudioSrc.clip);
        ExitPanel.SetActive(true);

    }
    // Start is called before the first frame update
    void Start()
    {
        ads_manager.Instance.show_banner();

    }

    // Update is called once per frame
    void Update()
    {
        // Unity reports the Android back button as Escape, so it opens the exit panel too.
        if (Input.GetKeyUp(KeyCode.Escape))
        {  
            BtnAudioSrc.PlayOneShot(BtnAudioSrc.clip);
            ExitPanel.SetActive(true);
        }
    }
}
