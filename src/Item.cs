using UnityEngine;

// An item asset
public class Item : ScriptableObject
{
}
