/*
 * Keeps a count of lives, shown as five credit images, and refills one life every LifeTimer
 * seconds while fewer than five remain. LifeCount, FirstGame and StartTime live in PlayerPrefs, so
 * the count and the refill clock survive restarts. Losing a life through setLifeCount(false)
 * starts the clock when the count drops to four. Update grants lives and draws the countdown, and
 * setLifeCountImages recolours the credits after each change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class LifeManager : Photon.MonoBehaviour {
    public Text TimeRemaining;
    public int LifeCount,FirstGame,StartTime,CurrentTime;
    public Color32 life, nolife;
    public GameObject credit1, credit2, credit3, credit4,credit5;
    protected int LifeTimer=1800;
    public List<GameObject> creditList = new List<GameObject>();
    protected int i;
    // Use this for initialization
	void Start () {
        addCreditsToList();
        // Spent credits keep the white tint at alpha 32 of 255, so they look faded rather than
        // hidden.
        nolife = new Color32(255, 255, 255, 32);
        life = new Color32(255, 255, 255, 255);
        Debug.Log(LifeCount);
        LifeCount = PlayerPrefs.GetInt("LifeCount");
        Debug.Log(LifeCount);
        FirstGame= PlayerPrefs.GetInt("FirstGame");
        // FirstGame reads 0 only before it has ever been stored, so the first launch grants five
        // lives and sets the flag so this runs once.
        if (FirstGame == 0)
        {
            Debug.Log(FirstGame);
            LifeCount = 5;
        PlayerPrefs.SetInt("LifeCount",LifeCount);
        FirstGame = 1;
        PlayerPrefs.SetInt("FirstGame", FirstGame);
        }
        StartTime = PlayerPrefs.GetInt("StartTime");
        Debug.Log(LifeCount);
        // Counts of six or more hide the whole credit bar instead of recolouring the five images.
        if (LifeCount < 6)
        {

            setLifeCountImages();

        }
        else
        {
            GameObject.FindGameObjectWithTag("CreditBar").SetActive(false);
        }
	}
	
	// Update is called once per frame
    void Update()
    {
        if (LifeCount < 5)
        {
            CurrentTime = (int)(DateTime.Now - new DateTime(2000, 1, 1)).TotalSeconds;
            // If the clock reads earlier than StartTime, elapsed time is taken as 86400 -
            // StartTime + CurrentTime, counted across a one-day rollover.
            if (CurrentTime < StartTime)
            {
                if ((86400 - StartTime + CurrentTime) > LifeTimer)
                {
                    setLifeCount(true);
                    // StartTime moves forward by exactly one interval instead of to now, so
                    // surplus time carries into the next refill; 1900 seconds elapsed grants a
                    // life and leaves 100 seconds already counted.
                    StartTime = StartTime + LifeTimer;
                    PlayerPrefs.SetInt("StartTime", StartTime);
                    setLifeCountImages();
                }
            }
            else
            {
                if ((CurrentTime - StartTime) > LifeTimer)
                {
                    setLifeCount(true);
                    StartTime = StartTime + LifeTimer;
                    PlayerPrefs.SetInt("StartTime", StartTime);
                    setLifeCountImages();
                }
            }
            if (CurrentTime >= StartTime)
            {

                // Remaining time is LifeTimer minus elapsed seconds, split into minutes and
                // seconds, and the four branches add a leading zero to whichever part is below 10;
                // 125 seconds elapsed leaves 1675, shown as "+ 27 : 55", and 1500 elapsed leaves
                // 300, shown as "+ 05 : 00".
                if (((LifeTimer - CurrentTime) + StartTime) % 60 < 10 && ((LifeTimer - CurrentTime) + StartTime) / 60 < 10)
                {
                    TimeRemaining.text = "+ 0" + (((LifeTimer - CurrentTime) + StartTime) / 60).ToString() + " : 0" + (((LifeTimer - CurrentTime) + StartTime) % 60).ToString();
                }
                else if (((LifeTimer - CurrentTime) + StartTime) % 60 < 10 && ((LifeTimer - CurrentTime) + StartTime) / 60 > 9)
                {
                    TimeRemaining.text = "+ " + (((LifeTimer - CurrentTime) + StartTime) / 60).ToString() + " : 0" + (((LifeTimer - CurrentTime) + StartTime) % 60).ToString();
                }
                else if (((LifeTimer - CurrentTime) + StartTime) % 60 > 9 && ((LifeTimer - CurrentTime) + StartTime) / 60 < 10)
                {
                    TimeRemaining.text = "+ 0" + (((LifeTimer - CurrentTime) + StartTime) / 60).ToString() + " : " + (((LifeTimer - CurrentTime) + StartTime) % 60).ToString();
                }
                else
                {
                    TimeRemaining.text = "+ " + (((LifeTimer - CurrentTime) + StartTime) / 60).ToString() + " : " + (((LifeTimer - CurrentTime) + StartTime) % 60).ToString();
                }

            }
            else
            {
                // Same padding rules, applied to the rollover elapsed time.
                if (((LifeTimer - (86400 - StartTime + CurrentTime)) % 60) < 10 && ((LifeTimer - (86400 - StartTime + CurrentTime))) / 60 < 10)
                {
                    TimeRemaining.text = "+ 0" + ((LifeTimer - (86400 - StartTime + CurrentTime)) / 60).ToString() + " : 0" + (((LifeTimer - (86400 - StartTime + CurrentTime))) % 60).ToString();

                }
                else if ((((LifeTimer - (86400 - StartTime + CurrentTime))) % 60) < 10 && ((LifeTimer - (86400 - StartTime + CurrentTime))) / 60 > 9)
                {
                    TimeRemaining.text = "+ " + (((LifeTimer - (86400 - StartTime + CurrentTime))) / 60).ToString() + " : 0" + (((LifeTimer - (86400 - StartTime + CurrentTime))) % 60).ToString();

                }
                else if ((((LifeTimer - (86400 - StartTime + CurrentTime))) % 60) > 9 && ((LifeTimer - (86400 - StartTime + CurrentTime))) / 60 < 10)
                {
                    TimeRemaining.text = "+ 0" + (((LifeTimer - (86400 - StartTime + CurrentTime))) / 60).ToString() + " : " + (((LifeTimer - (86400 - StartTime + CurrentTime))) % 60).ToString();

                }
                else
                {
                    TimeRemaining.text = "+ " + (((LifeTimer - (86400 - StartTime + CurrentTime))) / 60).ToString() + " : " + (((LifeTimer - (86400 - StartTime + CurrentTime))) % 60).ToString();

                }
            }
        }
        else
        {
            // At five or more lives no refill is pending, so the countdown text is cleared.
            TimeRemaining.text= string.Empty;
        }          
    }
    /// <summary>
    /// true adds a life and false removes one; both save the new count and refresh the images at
    /// once.
    /// </summary>
    public void setLifeCount(bool Life)
    {
        if (Life)
        {
            LifeCount = LifeCount + 1;
            PlayerPrefs.SetInt("LifeCount", LifeCount);
            setLifeCountImages();
        }
        else
        {
            LifeCount = LifeCount - 1;
            PlayerPrefs.SetInt("LifeCount", LifeCount);
            setLifeCountImages();
            // Only the drop from five to four starts a new refill clock; later losses keep the
            // running clock, so the pending refill is not delayed.
            if (LifeCount == 4)
            {
                StartTime = (int)(DateTime.Now - new DateTime(2000, 1, 1)).TotalSeconds;
                PlayerPrefs.SetInt("StartTime", StartTime);
            }
        }
    }
    public void setLifeCountImages()
    {
            
            if (LifeCount>7)
            {
                return;
            }
            
       for (int i = 0; i < creditList.Count; i++)
          {
              // Credit i is lit when its index is below LifeCount; with LifeCount 3, credits 0 to
              // 2 are opaque and 3 and 4 are faded.
              creditList[i].GetComponent<Image>().color = i < LifeCount ? life : nolife;


          }
        }

    /// <summary>
    /// The order here sets each credit's index in the fill above, so credit1 lights first.
    /// </summary>
    void addCreditsToList()
    {
        creditList.Add(credit1);
        creditList.Add(credit2);
        creditList.Add(credit3);
        creditList.Add(credit4);
        creditList.Add(credit5);
    }
}
