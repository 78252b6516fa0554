/*
 * Shows the result dialogue for the outcome stored under the PlayerPrefs GameOver key, and offers
 * next, restart and home buttons. These load scenes asynchronously behind a loading bar. Update
 * checks the key every frame, but oneTime lets only the first match act: LevelComplete opens
 * dialogue 0 and unlocks the next level, TimeUp opens dialogue 1 and Gas opens dialogue 2. Level
 * data is read and written through a _DataManager component on the same object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
    _DataManager _dataManager;
    public GameObject[] Dialogues;
    public GameObject NextButton;

    [Header("Loading Panel Referenes")]
    public GameObject LoadingPanel;
    public Image LoadingPanelBar;
    private AsyncOperation asyncScene;

    [Header("Audio Sources")]
    public AudioSource BtnAudioSrc;
    public bool oneTime;

    /// <summary>
    /// Looks the component up again on every read, so a _DataManager must sit on this same object.
    /// </summary>
    _DataManager mDataManager
    {
        get
        {
            _dataManager = this.gameObject.GetComponent<_DataManager>();
            return _dataManager;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerPrefs.GetString("GameOver") == "LevelComplete" && !oneTime)
        {
            ads_manager.Instance.show_inter();
            Dialogues[0].SetActive(true);
            // Unlocks the level after the one just finished: finishing level 2 sets LevelsUnlocked
            // to 3, unless more are unlocked already.
            mDataManager.LevelsUnlocked = Mathf.Max(mDataManager.LevelsUnlocked, mDataManager.CurrentLevelNo + 1);
            Debug.Log("LevelCompleted" + mDataManager.CurrentLevelNo);
            Debug.Log("LevelUnlocked" + mDataManager.LevelsUnlocked);
            // With MaxGameLevelNo at 10, finishing level 9 hides Next.
            if (mDataManager.CurrentLevelNo == mDataManager.MaxGameLevelNo - 1)
            {
                NextButton.SetActive(false);
            }
            oneTime = true;
        }
        else if (PlayerPrefs.GetString("GameOver") == "TimeUp" && !oneTime)
        {
            Dialogues[1].SetActive(true);
            ads_manager.Instance.show_inter();
            oneTime = true;
        }
        else if (PlayerPrefs.GetString("GameOver") == "Gas" && !oneTime)
        {
            Dialogues[2].SetActive(true);
            ads_manager.Instance.show_inter();
            oneTime = true;
        }
    }

    public void Next()
    {
        BtnAudioSrc.PlayOneShot(BtnAudioSrc.clip);
        mDataManager.CurrentLevelNo += 1;

        // From level 9, Next gives 10 % 10 = 0.
        mDataManager.CurrentLevelNo = mDataManager.CurrentLevelNo % 10; // eleminate extra levels

        StartCoroutine(LoadGamePlayScene());
        LoadingPanel.SetActive(true);
    }
    public void Restart()
    {
        BtnAudioSrc.PlayOneShot(BtnAudioSrc.clip);
        StartCoroutine(LoadGamePlayScene());
        LoadingPanel.SetActive(true);
    }
    public void Home()
    {

        LoadingPanel.SetActive(true);
        BtnAudioSrc.PlayOneShot(BtnAudioSrc.clip);
        StartCoroutine(LoadMainMenuScene());
    }

    IEnumerator LoadGamePlayScene()
    {
        asyncScene = SceneManager.LoadSceneAsync("XX_GamePlay");

        while (!asyncScene.isDone)
        {
            // The null check lets the bar be left unassigned. The loop ends once isDone turns true
            // after activation.
            if (LoadingPanelBar)
            {
                LoadingPanelBar.fillAmount = asyncScene.progress;
            }
            yield return null;
        }
    }

    IEnumerator LoadMainMenuScene()
    {
        asyncScene = SceneManager.LoadSceneAsync("00_MainMenu");

        while (!asyncScene.isDone)
        {
            if (LoadingPanelBar)
            {
                LoadingPanelBar.fillAmount = asyncScene.progress;
            }
            yield return null;
        }
    }
}
