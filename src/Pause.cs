/*
 * Pauses and resumes gameplay by setting Time.timeScale and the static pause flag, which the fuel
 * bar reads. Restart and home reset both first, because timeScale persists across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Pause : MonoBehaviour
{
    public GameObject PausePanel;
    public static bool pause = false;

    public AudioSource BtnAudioSrc;
    public void Pauseclicked()
    {
        Time.timeScale = 0;
        pause = true;
       
        PausePanel.SetActive(true);
    }

    public void Resume()
    {
        BtnAudioSrc.PlayOneShot(BtnAudioSrc.clip);
        pause = false;
        PausePanel.SetActive(false);          
        Time.timeScale = 1;
    }

    public void Restart()
    {
        BtnAudioSrc.PlayOneShot(BtnAudioSrc.clip);
        pause = false;
        Time.timeScale = 1;
        SceneManager.LoadScene("XX_GamePlay");
    }

    public void Home()
    {
        BtnAudioSrc.PlayOneShot(BtnAudioSrc.clip);
        pause = false;
        Time.timeScale = 1;
        SceneManager.LoadScene("00_MainMenu");
    }
}
