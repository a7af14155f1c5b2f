/*
 * Spawns a Shot whenever the attackTime countdown reaches zero, then resets it to attackSpeed; an
 * attackSpeed of zero or less fires every frame.
 */
using UnityEngine;

public class TestScript : MonoBehaviour
{
    public GameObject Shot;

    public float attackTime = 0;

    public float attackSpeed;

    // Update is called once per frame
    void Update()
    {
        shoot();

        attackTime -= Time.deltaTime;
    }

    void instantiateShot(float offset)
    {
        // An offset of 180 turns the shot to face opposite this object's forward.
        GameObject shotIns = Instantiate(Shot, this.transform.position, this.transform.rotation * Quaternion.Euler(0.0f, offset, 0.0f));
        shotIns.transform.Rotate(new Vector3(-90, 0, -90));
    }

    public void shoot()
    {
        if (attackTime <= 0)
        {
            instantiateShot(180);
            attackTime = attackSpeed;

        }

    }

}
