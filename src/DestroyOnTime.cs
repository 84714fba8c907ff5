/*
 * Counts down from destroyTime seconds and then destroys its own object. With destroyTime 0, this
 * happens on the first Update.
 */
using UnityEngine;

public class DestroyOnTime : MonoBehaviour
{
    [SerializeField]
    float destroyTime;
    float timer;
    private void Start()
    {
        timer = destroyTime;
    }
    // Update is called once per frame
    void Update()
    {
        if(timer <= 0)
        {
            Destroy(this.gameObject);
        }
        timer -= Time.deltaTime;
    }
}
