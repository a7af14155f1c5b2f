using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager GM;

    // The player's GameObject, tagged "Player"
    public static GameObject PlayerInstance;

    // The loot bag prefab that LootTable.DropItem copies
    public GameObject LootInstance;

    void Awake()
    {
        GM = this;
        PlayerInstance = GameObject.FindGameObjectWithTag("Player");
    }
}
