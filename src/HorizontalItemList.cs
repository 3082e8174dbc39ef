/*
 * Runs one row of platforms that scroll sideways and wrap around, refilling each platform with a
 * pin, star, TNT or life as it wraps. Start clones the first child three times, spaces all
 * children evenly, and picks a random direction and pin count. Update moves the row while the game
 * allows it. Once pinHit reaches pinToCheck on the prime row, it waits a short delay and asks
 * PlatformManager to switch platforms. ResetDir restores the counters for the next round.
 */
using System.Collections.Generic;
using UnityEngine;

public class HorizontalItemList : MonoBehaviour {
    public bool isPrime;
		
    public float moveSpeed = 2;
    public int relSpeed = 1;

    private float endPos;
    private float beginPos;

    private float delay = 0.05f;
    private float gap = 2.5f;

    [HideInInspector]
    public int noOfPin;
    [HideInInspector]
    public int pinToCheck = 1;
    [HideInInspector]
    public int pinHit;

    [HideInInspector]
    public bool canProduce;

    List<Transform> objList = new List<Transform>();
    List<int> ownedPlatformIndexes = new List<int>();

    // Use this for initialization
    void Start () {

        // Integer Range excludes its maximum, so this yields 1, 2 or 3 pins.
        noOfPin = UnityEngine.Random.Range(1, 4);
        pinToCheck = noOfPin;

        for(int i =0; i < 3; i++)
        {
            Instantiate(this.transform.GetChild(0), this.transform);
        }

        // Example: one original child plus three clones gives four children. With gap 2.5, endPos
        // = -5 and beginPos = 5, and the children sit at -5, -2.5, 0 and 2.5. The span of 10
        // equals four gaps, so wrapping keeps the spacing.
        endPos = (transform.childCount * 0.5f) * (-gap);
        beginPos = (transform.childCount * 0.5f) * (-gap) + (gap * transform.childCount);

        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            float rawPos = (transform.childCount * 0.5f) * (-gap) + (gap * i);
            transform.GetChild(i).transform.localPosition = new Vector3(rawPos, 0, 0);
        }

		relSpeed = 1; 
		// Range(0,10) gives 0 to 9, and five of those ten values pick -1, so each direction has an
		// even chance.
		if(UnityEngine.Random.Range(0,10) < 5){
			relSpeed = -1; 
		}

        for (int i = 0; i < transform.childCount; i++)
        {
            objList.Add(transform.GetChild(i));
        }
    }


    public void AllReset()
    {
        for (int i = 0; i < objList.Count; i++)
        {
            objList[i].GetComponent<SinglePlatform>().ResetItem();
        }
    }

    public void ChangePlatform()
    {
        ownedPlatformIndexes.Clear();

        for (int i = 0; i < PlayerPurchaseManager.Instance.purchasableItems.Length; i++)
        {
            if (IStore.IsPurchased(PlayerPurchaseManager.Instance.purchasableItems[i].name) && PlayerPurchaseManager.Instance.purchasableItems[i].name.Contains("platform"))
            {
                ownedPlatformIndexes.Add(PlayerPurchaseManager.Instance.purchasableItems[i].GetComponent<PlayerInfo>().index);
            }
        }

        // Each platform draws independently from the owned indexes, so two platforms can show the
        // same one.
        for (int i = 0; i < objList.Count; i++)
        {
            int ind = UnityEngine.Random.Range(0, ownedPlatformIndexes.Count);
            objList[i].GetComponent<SinglePlatform>().ChangePlatform(ownedPlatformIndexes[ind]);
        }
    }

    public void ResetDir()
    {
        relSpeed = 1;
		if(UnityEngine.Random.Range(0,10) < 5){
			relSpeed = -1; 
		}

        isPrime = false;
        canProduce = false;

        noOfPin = UnityEngine.Random.Range(1, 4);
        pinToCheck = noOfPin;

        pinHit = 0;
        delay = 0.05f;
    }

    public void PinHit()
    {
        pinHit++;
    }

    public void AllBroken()
    {
        for (int i = 0; i < objList.Count; i++)
        {
            objList[i].GetComponent<SinglePlatform>().broken.gameObject.SetActive(true);
        }
    }

    private void SpawnItem(int index)
    {
        // The pin is hidden first, so a wrapped platform shows a pin only when the pin branch
        // turns it back on.
        objList[index].GetComponent<SinglePlatform>().pin.SetActive(false);

        if (isPrime && noOfPin > 0 && canProduce)
        {           
            // rand is 0 to 29. A life comes first whenever none is out and the score is past
            // lastScore plus scoreToGetLife outside the tutorial. Otherwise 0 to 3 (4 in 30) gives
            // TNT, 4 to 11 (8 in 30) gives a star outside the tutorial, and the rest give a pin,
            // so in the tutorial 4 to 29 all give pins.
            int rand = UnityEngine.Random.Range(0, 30);
            if (!PinManager.Instance.noLife && 
                ScoreManager.score > PinManager.Instance.lastScore + PinManager.Instance.scoreToGetLife && !GlobalData.isInTutorial){
                PinManager.Instance.noLife = true;
                objList[index].GetComponent<SinglePlatform>().life.SetActive(true);
            } else if (rand < 4)
            {
                objList[index].GetComponent<SinglePlatform>().tnt.SetActive(true);
            }else{
                if (rand < 12 && !GlobalData.isInTutorial){
                        objList[index].GetComponent<SinglePlatform>().star.SetActive(true);
                        objList[index].GetComponent<SinglePlatform>().star.GetComponent<BoxCollider>().enabled = true;
                        objList[index].GetComponent<SinglePlatform>().star.transform.GetChild(0).gameObject.SetActive(true);
                }else{
                        // Only the pin branch uses up noOfPin, so a row set to 2 pins keeps
                        // producing items until two pins have appeared.
                        noOfPin--;
                        objList[index].GetComponent<SinglePlatform>().ResetItem();
                        objList[index].GetComponent<SinglePlatform>().pin.SetActive(true);
                        objList[index].GetComponent<SinglePlatform>().pin.GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
        else
        {
            objList[index].GetComponent<SinglePlatform>().ResetItem();
        }
    }

    // Update is called once per frame
    void Update () {

        if (!GlobalData.isInGamePlay)
            return;

        if (!PinManager.Instance.isToMove)
            return;

        if (!PlatformManager.Instance.canMove)
            return;

        for (int i = 0; i < objList.Count; i++)
        {
            if (objList[i].gameObject.activeSelf)
            {
                objList[i].transform.Translate(new Vector3(1, 0, 0) * moveSpeed * Time.deltaTime * (float)relSpeed, Space.Self);

                // Example: moving right with beginPos 5, a child at 5.1 returns to -5 + 0.1 =
                // -4.9, keeping its overshoot; leaving on the left mirrors this.
                if (objList[i].transform.localPosition.x > beginPos)
                {
                    objList[i].transform.localPosition = new Vector3((endPos + Mathf.Abs(objList[i].transform.localPosition.x - beginPos)), 0, 0);
                    SpawnItem(i);
                }
                else if (objList[i].transform.localPosition.x < endPos)
                {
                    objList[i].transform.localPosition = new Vector3((beginPos - Mathf.Abs(objList[i].transform.localPosition.x - endPos)), 0, 0);
                    SpawnItem(i);
                }
            }
        }

        // delay starts at 0.05 and counts down only while pinHit equals pinToCheck, so the switch
        // comes about 0.05 seconds after the last pin hit.
        if(pinHit == pinToCheck)
        {
            delay -= Time.deltaTime;
        }

        if ( pinHit == pinToCheck && isPrime && delay < 0)
        {
            // isPrime is cleared and pinHit zeroed at once, so the switch fires a single time.
            isPrime = false;
            PlatformManager.Instance.SwitchPlatform();
            pinHit = 0;
        }
    }
}
