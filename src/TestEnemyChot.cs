using UnityEngine;

public class TestEnemyChot : MonoBehaviour
{

    Vector3 axis;
    Vector3 pos;

    public float MoveSpeed = 5.0f;
    public float frequency = 20;
    public float magnitude = 0.5f;

    // Use this for initialization
    void Start()
    {
        pos = transform.position;
        // destroy the shot quickly
        Destroy(gameObject, 1.0f);
        axis = transform.right;
    }

    // Update is called once per frame
    void Update()
    {
        // pos is the unwobbled path; each frame it closes deltaTime * MoveSpeed of the gap.
        pos += (GameManager.PlayerInstance.transform.position - transform.position) * Time.deltaTime * MoveSpeed;
        transform.position = pos + axis * Mathf.Sin(Time.time * frequency) * magnitude;
    }



}
