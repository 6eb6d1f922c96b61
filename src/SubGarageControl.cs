/*
 * Drives one group of car buttons on a garage screen and keeps their unlock and selection state in
 * PlayerPrefs. The Normal, Video and Legendary flags pick the rules that apply: saved unlock keys,
 * rewarded-ad progress, or a VIP flag. RepresentButtonForFirstTime wires each button and fills the
 * UnlockedCar and LockedCar lists once, and RepresentAllButtons later refreshes the buttons from
 * PlayerPrefs. UnlockCar either selects an owned car or starts its unlock path. UnlockRandomCar
 * animates a pick among LockedCar, unlocks that car and deducts cash. Each of these changes ends
 * in GarageControl.represetAllTheButtons so the garage redraws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SubGarageControl : MonoBehaviour
{
    /// <summary>
    /// Car ids handled by this group run from IndexMin up to but not including IndexMax, and a
    /// car's button sits at index CarId - IndexMin.
    /// </summary>
    public int IndexMin, IndexMax;
    public ButtonControl[] CarButtons;

    public bool Normal, Video, Legendary;
    
    public Sprite[] CarSprites, CarShadowSprites;
    /// <summary>
    /// Both lists hold button indices, not car ids. They are filled only by
    /// RepresentButtonForFirstTime, and LockedCar shrinks as UnlockRandomCar picks from it.
    /// </summary>
    public List<int> UnlockedCar, LockedCar;
    
    public GarageControl Garage;
    public SelectedCarPanelControl SCPC;

    public GameObject VIPPanel;

    public void RepresentButtonForFirstTime()
    {
        int index = 0;
        // CarButtons needs at least IndexMax - IndexMin entries, and so do CarSprites and
        // CarShadowSprites unless Legendary is set. For example, IndexMin 4 and IndexMax 8 fill
        // buttons 0 to 3 with car ids 4 to 7.
        for (int i = IndexMin; i < IndexMax; i++)
        {
            CarButtons[index].CarId = i;
            CarButtons[index].SCPC = SCPC;
            CarButtons[index].SGC = this;
            
            
            if (!Legendary)
            {
                CarButtons[index].CarSprite = CarSprites[index];
                CarButtons[index].CarShadowSprite = CarShadowSprites[index];
            }
            
            if (Normal)
            {
                // Car 0 counts as unlocked even without a saved key. Car 1 is marked unlocked but
                // is kept out of UnlockedCar.
                if (PlayerPrefs.GetInt("NormalCar" + i.ToString()) == 1 || i == 0)
                {
                    CarButtons[index].isUnlocked = true;
                    if (i != 1)
                    {
                        UnlockedCar.Add(index);
                    }

                    // The selection is stored as a pair: the CarType string names the group and
                    // CarId names the car within it.
                    if (PlayerPrefs.GetString("CarType") == "NormalCar" && PlayerPrefs.GetInt("CarId") == i)
                    {
                        CarButtons[index].isSelected = true;
                    }
                }
                else
                {
                    LockedCar.Add(index);
                }
            }   
            
            if (Video)
            {
                if (PlayerPrefs.GetInt("VideoCar" + i.ToString()) == 1)
                {
                    CarButtons[index].isUnlocked = true;
                    
                    if (PlayerPrefs.GetString("CarType") == "VideoCar" && PlayerPrefs.GetInt("CarId") == i)
                    {
                        CarButtons[index].isSelected = true;
                    }
                }
                else if (PlayerPrefs.GetInt("VideoRemained" + i.ToString()) == 0)
                {
                    PlayerPrefs.SetInt("VideoRemained" + i.ToString(), 4);
                    CarButtons[index].NumberOfVideoRemained = PlayerPrefs.GetInt("VideoRemained" + i.ToString());
                }
                else
                {
                    CarButtons[index].NumberOfVideoRemained = PlayerPrefs.GetInt("VideoRemained" + i.ToString());
                }

                CarButtons[index].isVideoButton = true;
            }
            
            if (Legendary)
            {
                // With VIP every car in the group is unlocked at once; without it every button is
                // forced locked and unselected.
                if (PlayerPrefs.GetInt("VIP") == 1)
                {
                    CarButtons[index].isUnlocked = true;
                    if (PlayerPrefs.GetString("CarType") == "VIPCar" && PlayerPrefs.GetInt("CarId") == i)
                    {
                        CarButtons[index].isSelected = true;
                    }  
                }
                else
                {
                    CarButtons[index].isUnlocked = false;
                    CarButtons[index].isSelected = false;
                }

                CarButtons[index].isVIPButton = true;
            }
            
            CarButtons[index].RepresentButton();
            
            index++;
        }
    }

    /// <summary>
    /// Owned cars are only selected. A locked normal car unlocks only through instaCar while a
    /// network is reachable: an external page opens, the unlock and selection are saved at once,
    /// and the redraw follows half a second later.
    /// </summary>
    public void UnlockCar(int CarId, bool instaCar)
    {
        if (Normal)
        {
            if (PlayerPrefs.GetInt("NormalCar" + CarId.ToString()) == 1)
            {
                PlayerPrefs.SetString("CarType", "NormalCar");
                PlayerPrefs.SetInt("CarId", CarId);
                
                Garage.represetAllTheButtons();
            }
            else if (instaCar)
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    Application.OpenURL("https://www.instagram.com/examplestudio/");
                    
                    PlayerPrefs.SetInt("NormalCar" + CarId.ToString(), 1);
                    PlayerPrefs.SetString("CarType", "NormalCar");
                    PlayerPrefs.SetInt("CarId", CarId);

                    // Tweening the scale to its current value changes nothing on screen and acts
                    // as a 0.5 s delay before the redraw and the unlock animation.
                    transform.DOScale(transform.localScale.x, 0.5f).OnComplete(delegate
                    {
                        Garage.represetAllTheButtons();
                        CarButtons[CarId - IndexMin].PlayUnlockAnimation();
                    });
                }
            }
        }
        
        if (Video)
        {
            if (PlayerPrefs.GetInt("VideoCar" + CarId.ToString()) == 1)
            {
                PlayerPrefs.SetString("CarType", "VideoCar");
                PlayerPrefs.SetInt("CarId", CarId);
                
                Garage.represetAllTheButtons();
            }
            else
            {
                    // A locked video car plays a rewarded ad. Its callback waits 2 s and then
                    // passes the car id to GarageControl, which grants the reward.
                    AdsManagerInfo.Instance.PlayAdsVideo(delegate
                    {
                        StartCoroutine(StartOnReceivedCarReward(CarId));
                    });
            }
        }
        
        if (Legendary)
        {
            if (PlayerPrefs.GetInt("VIP") == 0)
            {
                VIPPanel.SetActive(true);
            }
            else
            {
                PlayerPrefs.SetString("CarType", "VIPCar");
                PlayerPrefs.SetInt("CarId", CarId);
                
                Garage.represetAllTheButtons();
            }
        }
    }

    public IEnumerator StartOnReceivedCarReward(int CarId)
    {
        yield return new WaitForSeconds(2);
        GarageControl.Instance.OnReceivedCarReward(CarId);
    }

    /// <summary>
    /// Unlike the first pass, this sets isUnlocked only to true for normal and video cars and
    /// leaves the lists alone. The selection flags are recomputed, so only the saved car stays
    /// selected.
    /// </summary>
    public void RepresentAllButtons()
    {
        for (int i = 0; i < CarButtons.Length; i++)
        {
            if (Normal)
            {
                if (PlayerPrefs.GetInt("NormalCar" + CarButtons[i].CarId.ToString()) == 1)
                {
                    CarButtons[i].isUnlocked = true;
                }

                if (PlayerPrefs.GetString("CarType") == "NormalCar" && PlayerPrefs.GetInt("CarId") == CarButtons[i].CarId)
                {
                    CarButtons[i].isSelected = true;
                }
                else
                {
                    CarButtons[i].isSelected = false;
                }
            }
            
            if (Video)
            {
                if (PlayerPrefs.GetInt("VideoCar" + CarButtons[i].CarId.ToString()) == 1)
                {
                    CarButtons[i].isUnlocked = true;
                }
                else
                {
                    CarButtons[i].NumberOfVideoRemained = PlayerPrefs.GetInt("VideoRemained" + CarButtons[i].CarId.ToString());
                }

                if (PlayerPrefs.GetString("CarType") == "VideoCar" && PlayerPrefs.GetInt("CarId") == CarButtons[i].CarId)
                {
                    CarButtons[i].isSelected = true;
                }
                else
                {
                    CarButtons[i].isSelected = false;   
                }
            }
            
            if (Legendary)
            {
                if (PlayerPrefs.GetInt("VIP") == 1)
                {
                    CarButtons[i].isUnlocked = true;
                    
                    if (PlayerPrefs.GetString("CarType") == "VIPCar" && PlayerPrefs.GetInt("CarId") == CarButtons[i].CarId)
                    {
                        CarButtons[i].isSelected = true;  
                    }
                    else
                    {
                        CarButtons[i].isSelected = false;
                    }
                }
                else
                {
                    CarButtons[i].isUnlocked = false;
                    CarButtons[i].isSelected = false;
                }

                CarButtons[i].isVIPButton = true;
            }
            
            CarButtons[i].RepresentButton();
        }   
    }
    
    public void UnlockRandomCar()
    {
        StartCoroutine(SelectedCarAnimation());
    }

    /// <summary>
    /// Flashes random locked buttons like a roulette, then unlocks the last button flashed.
    /// </summary>
    IEnumerator SelectedCarAnimation()
    {
        float waitTime = 0.1f;
        int lockedCarCount = LockedCar.Count;
        // There are five flashes per locked car, capped at 20: 3 locked cars give 15 flashes, and
        // 5 or more give 20.
        int numberOfIteration = lockedCarCount * 5;

        if (numberOfIteration >= 20)
        {
            numberOfIteration = 20;
        }

        List<int> lockedCarRef = new List<int>(LockedCar);

        int nextAnimationCar = lockedCarRef[UnityEngine.Random.Range(0, lockedCarRef.Count)];
        // With a single locked car the roulette is skipped and that car wins directly.
        if (lockedCarCount != 1)
        {
            for (int i = 0; i < numberOfIteration; i++)
            {
                CarButtons[nextAnimationCar].PlaySlectionAnimation();
                yield return new WaitForSeconds(waitTime);

                // Each next pick is drawn from LockedCar without the car just flashed, so the same
                // button never flashes twice in a row.
                lockedCarRef.Clear();
                for (int j = 0; j < LockedCar.Count; j++)
                {
                    if (LockedCar[j] != nextAnimationCar)
                    {
                        lockedCarRef.Add(LockedCar[j]);
                    }
                }

                nextAnimationCar = lockedCarRef[UnityEngine.Random.Range(0, lockedCarRef.Count)];
    
                // Each flash waits 0.01 s longer than the last, which slows the roulette: 20
                // flashes wait from 0.1 to 0.29 s, about 3.9 s in total.
                waitTime += 0.01f;
            }   
        }
        LockedCar.Remove(nextAnimationCar);
    
        // The winner is saved under its car id, not its button index, and becomes the selected
        // normal car.
        PlayerPrefs.SetInt("NormalCar" + CarButtons[nextAnimationCar].CarId.ToString(), 1);
        PlayerPrefs.SetString("CarType", "NormalCar");
        PlayerPrefs.SetInt("CarId", CarButtons[nextAnimationCar].CarId);
                
        Garage.represetAllTheButtons();
        
        Garage.EndOfCharacterUlock();
        

        // 1000 is taken from the saved Cash balance after the unlock. The home panel then
        // refreshes its button states if it exists.
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") - 1000);
        CarButtons[nextAnimationCar].PlayUnlockAnimation();
        if (HomePanelControl.Instance)
            HomePanelControl.Instance.CheckForButtonState();
    }
}
