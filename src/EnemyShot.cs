using UnityEngine;

// The script on every enemy shot
public class EnemyShot : MonoBehaviour
{
    public GameObject owner;

    public int speed;

    public Vector3 velocity;

    // Update is called once per frame
    void Update()
    {
        transform.position += velocity * Time.deltaTime;
    }
}
