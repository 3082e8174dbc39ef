/*
 * Resets and reskins one platform. Start records the local positions of the pin, tnt, life, star
 * and powerup objects. ResetItem returns them there and hides them, so it must follow Start or
 * they move to zero. ChangePlatform hides the broken sprite, tints it from PinManager's
 * particleColor and shows only the crossyPlatform child at index.
 */
using UnityEngine;

public class SinglePlatform : MonoBehaviour
{
    public GameObject pin;
    public GameObject tnt;
    public GameObject life;
    public GameObject star;
    public GameObject powerup;
    public Transform crossyPlatform;
    public SpriteRenderer broken;

    Vector3 pinPos;
    Vector3 tntPos;
    Vector3 lifePos;
    Vector3 starPos;
    Vector3 powerupPos;

    void Start()
    {
        pinPos = pin.transform.localPosition;
        tntPos = tnt.transform.localPosition;
        lifePos = life.transform.localPosition;
        starPos = star.transform.localPosition;
        powerupPos = powerup.transform.localPosition;
    }

    public void ChangePlatform(int index)
    {
        broken.gameObject.SetActive(false);

        broken.color = PinManager.Instance.particleColor[index];

        for (int i = 0; i < crossyPlatform.childCount; ++i)
        {
            crossyPlatform.GetChild(i).gameObject.SetActive(false);
        }

        // index must be valid both for crossyPlatform's children and for particleColor.
        crossyPlatform.GetChild(index).gameObject.SetActive(true);
    }

    public void ResetItem()
    {
        pin.transform.localPosition = pinPos;
        pin.SetActive(false);
        pin.GetComponent<BoxCollider>().enabled = true;

        tnt.SetActive(false);
        star.SetActive(false);
        life.SetActive(false);
        powerup.SetActive(false);
        broken.gameObject.SetActive(false);

        tnt.transform.localPosition = tntPos;
        life.transform.localPosition = lifePos;
        star.transform.localPosition = starPos;
        powerup.transform.localPosition = powerupPos;
    }
}
