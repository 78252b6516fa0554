/*
 * Drains a fuel bar image on each unpaused frame and ends the level when it runs dry. The first
 * frame it reaches zero shows an interstitial, stores "Gas" under the GameOver key and loads the
 * game-over scene two seconds later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class Fuelbar : MonoBehaviour
{
    public Image fuelBar;
    public bool oneTime;
    public float FuelConsumptionFactor;
    bool outOfGas;
    // Start is called before the first frame update
    void Start()
    {
        // Clears the shared pause flag so the scene starts unpaused.
        Pause.pause = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Pause.pause == false)
        {
            // With a factor of 0.05, a full bar of 1 empties in 20 seconds.
            fuelBar.fillAmount -= FuelConsumptionFactor * Time.deltaTime;
            if (fuelBar.fillAmount <= 0 && !outOfGas)
            {
                outOfGas = true;
                ads_manager.Instance.show_inter();
                PlayerPrefs.SetString("GameOver", "Gas");
                StartCoroutine(GameFail(2f));
            }
        }
    }

    IEnumerator GameFail(float wait)
    {
        yield return new WaitForSeconds(wait);
        SceneManager.LoadScene("OO_GameOver");
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("FuelRefill") && !oneTime)
        {
            // fillAmount is clamped to 0..1, so this always refills to full. oneTime blocks
            // another refill for five seconds.
            fuelBar.fillAmount += 1.0f;
            oneTime = true;            
            Invoke("boolreset", 5.0f);
        }
    }

    void boolreset()
    {
        oneTime = false;
    }

}
