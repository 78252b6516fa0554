/*
 * Counts busted enemies in a static counter that all instances share and that any instance resets
 * to zero in Start. A Player collision or Heli trigger counts only while enemyhit is false; it
 * then sets the flag, shows an interstitial on the Player path only, hides the object after two
 * seconds and clears the flag after five.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

using UnityEngine;
using UnityEngine.UI;

using static _DataManager;

public class Distance : MonoBehaviour
{
    Transform enemy;
    public static int bustedCount = 0;
    public bool enemyhit;

    void DistanceCal()
    {
        // The distance is the gap between enemy and this object's own transform, which OnEnable
        // assigns.
        float dist = Vector3.Distance(enemy.position, transform.position);
        dist = dist / 10;
        dist = Mathf.RoundToInt(dist);
    }
    // Start is called before the first frame update
    void Start()
    {
        bustedCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        DistanceCal();
    }

    private void OnEnable()
    {
        Debug.Log("Distance Script  in OnEnable");
        enemy = this.gameObject.GetComponent<Transform>();
    }

    void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.tag == "Player" && !enemyhit)
        {
            enemyhit = true;
            bustedCount++;
            ads_manager.Instance.show_inter();
            Debug.Log("Total Busted Gangsters :" + bustedCount);
            Invoke("EnemyHit", 5.0f);
            StartCoroutine(objectDestruct(2f));
        }
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("Heli") && !enemyhit)
        {
            enemyhit = true;
            bustedCount++;
            Debug.Log("Total Busted Gangsters :" + bustedCount);
            Invoke("EnemyHit", 5.0f);
            StartCoroutine(objectDestruct(2f));
        }
    }

    IEnumerator objectDestruct(float wait)
    {
        yield return new WaitForSeconds(wait);
        this.gameObject.SetActive(false);
    }
    void EnemyHit()
    {
        enemyhit = false;
    }

}
