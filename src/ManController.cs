/*
 * Drives one passenger through a pickup and a drop-off, with PickedByCar choosing which trigger
 * branch applies. walk sends it toward the car, and touching a Car-tagged collider marks it
 * picked, fades it out, shows a last-destination popup once every listed passenger is aboard and
 * restarts the car. walkTowardsDropPoint later places it at the car and walks it to its
 * ManDropPoint. Touching the drop detector advances the car's counters, floats a motivational text
 * and pays money, and touching the drop point ends the walk.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using Vector3 = UnityEngine.Vector3;

public class ManController : MonoBehaviour
{
    public float speed = 2f;
    public SpriteAnimator animator;
    public bool walking;
    public bool PickedByCar;
    public IndexControl ManDropPoint;
    public GameObject InspireText;
    public GameObject LastLocationInspireText;
    private bool hideCalled=false;
    public LastDestinationControl LDC;
    public TargetWalker Car;
    public Sprite popUpManSprite;
    public GameCanvasControl GCC;
    public int Index;
    IEnumerator coroutine;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<SpriteAnimator>();
    }


    public void walk()
    {
        animator.PlayWalkingAnimation();
        walking = true;

        // The destination is captured once, so the passenger heads to where the car stood at this
        // call, not where it moves later; the coroutine is kept so the trigger handler can stop
        // it.
        coroutine = walkCoroutine(Car.transform.position);
        StartCoroutine(coroutine);
        if(hideCalled==false){
            hideCalled=true;
        }
           


    }
    public void walkTowardsDropPoint()
    {
        GetComponent<SpriteRenderer>().DOFade(1, 0.25f);
        this.transform.position = Car.transform.position;
        this.transform.eulerAngles = ManDropPoint.transform.eulerAngles;
        animator.PlayWalkingAnimation();
        walking = true;
        coroutine = walkCoroutine(ManDropPoint.transform.position);
        StartCoroutine(coroutine);
    }

    /// <summary>
    /// Moves at most speed units per second each frame; MoveTowards stops at the destination
    /// without overshooting, and the loop ends only when walking is cleared elsewhere.
    /// </summary>
    IEnumerator walkCoroutine(Vector3 desination)
    {
        while (walking)
        {
            transform.position = Vector3.MoveTowards(transform.position, desination, speed * Time.deltaTime);
            yield return null;
        }
    }
    void PlayDoorOpenSound()
    {
         AudioManager.Instance.playSFX("DoorOpen", 0.5f);
    }

    void playDoorCloseSound(){
         AudioManager.Instance.playSFX("DoorClose", 0.5f);

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!PickedByCar)
        {
            if (collision.gameObject.CompareTag("Car"))
            {
                StopCoroutine(coroutine);
                PlayDoorOpenSound();
                Invoke("playDoorCloseSound", 0.3f);
                // menPicked is shared by every passenger of this car, so the popup below appears
                // only when the last listed passenger boards.
                Car.menPicked++;
                if (Car.menPicked == Car.MenToPickUpList.Count)
                {
                    string tempString = string.Empty;
                    GameObject LastLocationInspired;
                    if(LDC.FinalorNormal==1)
                    {
                        int cityIndex=GameCanvasControl.Instance.cityInfoIndex;
                       // In final mode the text comes from lastLocation for the current city,
                       // except that city index 0 reads slot 10 once the NewYorkShown preference
                       // is 1.
                       if( cityIndex== 0 && PlayerPrefs.GetInt("NewYorkShown")==1)
                       {
                           cityIndex=10;

                       }
                        tempString=GameCanvasControl.Instance.lastLocation[cityIndex];
                    }
                    else
                    {
                        tempString =LDC.LastLocationString();
                
                    }
                
                    // Texts of 15 or more characters use the LastLocationInspireText prefab;
                    // shorter ones use InspireText, whose SpriteChanger swaps its sprite first.
                    if(tempString.Length>=15)
                    {
                        LastLocationInspired=Instantiate(LastLocationInspireText);
                    }
                    else{
                        LastLocationInspired = Instantiate(InspireText);
                         LastLocationInspired.GetComponent<SpriteChanger>().ChangeSprite();
                    }
                   
                    Car.lastLocationPopUp = LastLocationInspired;
                    LastLocationInspired.transform.position = Car.transform.position;
                    LastLocationInspired.transform.eulerAngles = Car.transform.eulerAngles;
                    LastLocationInspired.transform.SetParent(Car.transform);
                    LastLocationInspired.transform.DOMoveY(LastLocationInspired.transform.position.y - 1.25f, 0.5f);
                        // Dividing 0.95 by the car's x scale offsets the parent's scale, so with a
                        // uniformly scaled car the popup reaches about 0.95 world size before
                        // shrinking to zero after a 1.5 second delay.
                        LastLocationInspired.transform.DOScale(0.95f / Car.transform.localScale.x, 0.5f).SetEase(Ease.InOutBounce);
                    LastLocationInspired.transform.GetChild(0).GetComponent<TextMeshPro>().sortingOrder = 9;
                    LastLocationInspired.transform.GetChild(0).GetComponent<TextMeshPro>().text=tempString;
                            LastLocationInspired.transform.DOScale(0f, 0.5f).SetDelay(1.5f).SetEase(Ease.OutBack);
                }

                ProgresBarControl.Instance.ProgressBarActivity(false);
                PickedByCar = true;
               
                walking = false;
                animator.StopWalkingAnimation();
                // The car resumes at speed 1 only after this 0.25 second fade, started 0.1 seconds
                // late, completes, with a light haptic tap first when vibration is on.
                GetComponent<SpriteRenderer>().DOFade(0, 0.25f).SetDelay(0.1f).OnComplete(()=>{
                if(SettingsPanelControl.Instance.VibrationOn){
				 iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
			}
				Car.m_running = true;
                Car.pickUpAction = false;
                Car.stopAction = false;
                Car.m_speed = 1f;

                });
            }
        }
        else
        {
            if (collision.gameObject.CompareTag("ManDropDetector"))
            {
                // Clears the car's pickup and stop flags and resets DistanceTraveled, so the car
                // runs again with currentManIndex moved on by one.
                Car.MenDropped++;
                ProgresBarControl.Instance.ProgressBarActivity(true);
                Car.currentManIndex++;
                Car.m_running = true;
                Car.pickUpAction = false;
                Car.stopAction = false;
                Car.DontShowLocation = false;
                Car.DontShowTexting = false;
                Car.DistanceTraveled = 0;
                var manPosition = this.transform.position;
               
                // Base reward is 20 to 44, since the int form of Random.Range excludes 45; VIP
                // doubles it.
                int floatedMoney = Random.Range(20, 45);
                int multipler = 1;
                if (PlayerPrefs.GetInt("VIP") == 1)
                {
                    multipler = 2;
                }
                var InspireText = Instantiate(this.InspireText);
            
               	// Shifts the text by the drop point's side: none for middle, 0.25 left for right,
               	// 0.25 right otherwise.
               	if(ManDropPoint.middle){
					InspireText.transform.position = this.transform.position + new Vector3(0,0,0);
					
				}
				else if(ManDropPoint.right)
					{
					InspireText.transform.position = this.transform.position + new Vector3(-0.25f,0,0);		
					}
					else
					{
					InspireText.transform.position = this.transform.position + new Vector3(0.25f,0,0);		
					}
				
               
                InspireText.transform.SetParent(this.transform);
                  // Middle drops lift the text 2 units and the money origin 2.25; other drops lift
                  // both by 1.25.
                  if(ManDropPoint.middle){
				    InspireText.transform.DOMoveY(InspireText.transform.position.y + 2f, 0.5f);
                    manPosition +=new Vector3(0,2.25f,0);
				}
					else
					{
				 InspireText.transform.DOMoveY(InspireText.transform.position.y + 1.25f, 0.5f);
                    manPosition +=new Vector3(0,1.25f,0);
				}
					
              
                InspireText.transform.DOScale(0.95f / this.transform.localScale.x, 0.5f).SetEase(Ease.InOutBounce);
                InspireText.transform.GetChild(0).GetComponent<TextMeshPro>().sortingOrder = 9;
   
                // Example: with 5 texts and a saved index of 4, this drop shows text 4, saves 0
                // and reshuffles the texts; otherwise the saved index just advances by one.
                int InspireIndex = PlayerPrefs.GetInt("inspireTextIndex");
                string InspireWord = GCC.InspirationTexts[InspireIndex];
                // MenDropped was incremented above, so the first drop reads emoji 0.
                string emoji = GCC.inspireEmoji[Car.MenDropped - 1].ToString();
                if (InspireIndex + 1 >= GCC.InspirationTexts.Length)
                {
                    PlayerPrefs.SetInt("inspireTextIndex", 0);
                    DeviceSupport.Instance.ReshuffleInspireText();
                }
                else
                {
                    PlayerPrefs.SetInt("inspireTextIndex", InspireIndex + 1);
                }
                
                // The emoji value goes into a TextMeshPro sprite tag, drawn inline after the word.
                string text = InspireWord + " <sprite=" + emoji + ">";

                InspireText.transform.GetChild(0).GetComponent<TextMeshPro>().text = text;
                InspireText.transform.DOScale(0f, 0.5f).SetDelay(1.5f).SetEase(Ease.OutBack);
               
                // Once every listed passenger is picked and the level is in final mode, the
                // multiplier becomes 3, replacing any VIP doubling: a roll of 30 pays 90 with or
                // without VIP.
                if (Car.menPicked == Car.MenToPickUpList.Count && LDC.FinalorNormal == 1)
                {
                    LDC.ActivateFireWorks();
                    multipler = 3;
                }
                
                Car.GiveMoney(manPosition,floatedMoney* multipler);
                
            }
            if (collision.gameObject.CompareTag("ManDropPoint"))
            {
                animator.StopWalkingAnimation();
                StopCoroutine(coroutine);
                walking = false;

            }
        }
    }
}
