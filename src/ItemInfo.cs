/*
 * Holds inspector references to one shop item's sprite, background, item image, price and lock
 * visuals.
 */
using UnityEngine;

public class ItemInfo : MonoBehaviour
{
    public GameObject mainSprite;
    public UnityEngine.UI.Image bg;
    public GameObject itemImage;
    public GameObject price;
    public GameObject lockedItemImage;
}
