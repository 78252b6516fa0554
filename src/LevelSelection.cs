/*
 * Drives the level select screen. On enable it records the number of level buttons as
 * MaxGameLevelNo and unlocks the buttons from 0 up to LevelsUnlocked. A level button stores the
 * chosen level, and the select and back buttons load the gameplay or the train selection scene
 * behind a loading bar. Level data goes through a _DataManager component on the same object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{
    _DataManager _dataManager;
    public Button[] btn_levels;
    public GameObject[] btn_lockImg;
    AsyncOperation async;
    public GameObject LoadingPanel;
    public Image LoadingPanelBar;
    public AudioSource BtnAudioSrc;
    private AsyncOperation asyncScene;
    _DataManager mDataManager
    {
        get
        {
            _dataManager = this.gameObject.GetComponent<_DataManager>();
            return _dataManager;
        }
    }
    private void Start()
    {
        ads_manager.Instance.show_banner();
    }
    /// <summary>
    /// Only stores the choice; nothing loads until OnSelectPress.
    /// </summary>
    public void Select_Level(int levelNo)
    {
        BtnAudioSrc.PlayOneShot(BtnAudioSrc.clip);
        mDataManager.CurrentLevelNo = levelNo;
        Debug.Log("Selected Level no: " + mDataManager.CurrentLevelNo);
    }
    void OnEnable()
    {
        Debug.Log("Checking levels in OnEnable");
        mDataManager.MaxGameLevelNo = btn_levels.Length;
        Check_level_unlocked();
    }
    void Check_Level(int Level_no)
    {
        // If Level_no is above LevelsUnlocked, the current level is left unchanged.
        if (Level_no <= mDataManager.LevelsUnlocked)
        {
            mDataManager.CurrentLevelNo = Level_no;
        }
    }
    public void On_Back_Pressed()
    {
        BtnAudioSrc.PlayOneShot(BtnAudioSrc.clip);
        StartCoroutine(LoadPrevScene());
        LoadingPanel.SetActive(true);
    }
    public void Check_level_unlocked()
    {
        // The bound is inclusive, so with 2 unlocked, buttons 0, 1 and 2 open. The check below
        // skips indices past the last button.
        for (int i = 0; i <= mDataManager.LevelsUnlocked; i++)
        {
            if (i < btn_levels.Length)
            {
                Debug.Log(btn_levels[i].name);
                btn_levels[i].interactable = true;
                // btn_lockImg is matched to btn_levels by index, so it needs at least as many
                // entries.
                btn_lockImg[i].SetActive(false);
            }

        }
    }

    public void OnSelectPress()
    {
        BtnAudioSrc.PlayOneShot(BtnAudioSrc.clip);
        StartCoroutine(LoadNextScene());
        LoadingPanel.SetActive(true);
    }
    IEnumerator LoadNextScene()
    {
        asyncScene = SceneManager.LoadSceneAsync("XX_GamePlay");

        while (!asyncScene.isDone)
        {
            if (LoadingPanelBar)
            {
                LoadingPanelBar.fillAmount = asyncScene.progress;
            }
            yield return null;
        }

    }

    IEnumerator LoadPrevScene()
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
}
