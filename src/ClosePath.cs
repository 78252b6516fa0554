using UnityEngine;

public class ClosePath : MonoBehaviour
{
    public GameObject[] People;
    // Start is called before the first frame update
    void Start()
    {
        // Only objects tagged Enemy when Start runs are tracked.
        People = GameObject.FindGameObjectsWithTag("Enemy");
    }

    // Update is called once per frame
    void Update()
    {
        foreach (GameObject enemy in People) {
            // When several enemies are within 500 units, the last one in array order sets the
            // facing.
            if (Vector3.Distance(enemy.transform.position, transform.position) < 500.0f)
            {
                transform.LookAt(enemy.transform.position);
                Debug.Log("Hello");

            }
        }
    }
}
