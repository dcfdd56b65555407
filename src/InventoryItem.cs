/*
 * Data for one item: an id, a status that starts as "locked", a price and an icon.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour
{
    public string id;

    [HideInInspector]
    public string status = "locked";

    public int price = 100;

    public Transform icon;
}
