/*
 * Places, scales and labels the destination monument for either a final city or a normal stop,
 * supplies the passenger's spoken request, and plays repeating fireworks around the monument.
 * PlaceLastPosition takes each value from the same row of per-city arrays. For final stops the row
 * is GameCanvasControl's city index, and for normal stops it is the NormalLocationCount saved in
 * PlayerPrefs. LastLocationString and returnPlacementType read that same saved count.
 * PlaceLastPosition stores the city index that PlayParticelEffect uses for spawn offsets, so it
 * must run before ActivateFireWorks or the padding comes from row 0.
 */
using UnityEngine;
using TMPro;
using Newtonsoft.Json;

public class LastDestinationControl : MonoBehaviour {
    public GameObject Monument;
    /// <summary>
    /// The final-stop arrays hold eleven rows indexed by city, and row 10 is used by the New York
    /// substitution in PlaceLastPosition.
    /// </summary>
    [Header("Final Location Parameters")]
    public Vector3[] monumentPosition = new Vector3[11];
    public Vector3[] locationNamePosition = new Vector3[11];
    public float[] monumentScale = new float[11];
    public Vector3[] locationGap = new Vector3[11];
    public Sprite[] monumentSprite = new Sprite[11];
    public Vector3[] ParticlePadding = new Vector3[11];
    [Tooltip("0 = straight, 1 = left/right")]
    public int[] PlacementType = new int[10];
    /// <summary>
    /// Normal-stop arrays are indexed by the saved NormalLocationCount rather than by city.
    /// </summary>
    [Header("Normal Location Parameters")]
    public Vector3[] NormalMonumentPosition = new Vector3[10];
    public Vector3[] NormalLocationNamePosition = new Vector3[10];
    public float[] NormalMonumentScale = new float[10];
    public Vector3[] NormalLocationGap = new Vector3[10];
    public Sprite[] NormalMonumentSprite = new Sprite[10];
    public string[] NormalMonumentName = new string[10];
    [Tooltip("0 = straight, 1 = left/right")]
    public int[] NormalPlacementType = new int[10];
    public GameObject[] MonumentParticle = new GameObject[3];
    public LocationControl LocationName;
    public Vector3 lastDropPosition;
    /// <summary>
    /// Set after the first placement so that later PlaceLastPosition calls leave the monument where
    /// it is.
    /// </summary>
    bool set;
    public int FinalorNormal;
    public string[] NormalLocatioinGeneralTypes = new string[0];
    /// <summary>
    /// Row that PlayParticelEffect reads from ParticlePadding; only the final branch of
    /// PlaceLastPosition writes it.
    /// </summary>
    public int savedCityIndex;
    public TargetWalker Car;

    public string LastLocationString() {
        // Counts 0 and 1 return fixed lines. From 2 up, the count indexes
        // NormalLocatioinGeneralTypes for a keyword that selects the phrase set below.
        int normalCityType = PlayerPrefs.GetInt("NormalLocationCount");
        if (normalCityType == 0) {
            return "带我去邮局"; // Take me to the post office
        } else if (normalCityType == 1) {
            return "快点，我上班要迟到了!"; // Hurry, I have to go to work!
        } else {
            string keyWord = NormalLocatioinGeneralTypes[normalCityType];

            string[] Office = new string[] {
                "带我去邮局",
                "送我去办公室",
                "去办公室",
                "快点，我上班要迟到了!",
                "快点，我开会要迟到了!",
                "我们去办公室吧",
                "带我去办公室",
            };

            string[] Work = new string[] {
                "带我去上班",
                "让我去工作",
                "去上班",
                "快点，我上班要迟到了!",
                "快点，我开会要迟到了!",
                "我们去办公室吧",
                "带我去办公室",
            };

            string[] School = new string[] {
                "送我去学校",
                "送我去学校",
                "去学校",
                "快点!我上学要迟到了",
                "让我们去上学吧",
                "带我去学校",
            };

            string[] Home = new string[] {
                "带我回家",
                "送我回家",
                "回家",
                "回家，谢谢",
                "带我回家吧",
                "带我回家",
            };

            if (keyWord == "Office") {
                return (Office[UnityEngine.Random.Range(0, Office.Length)]);
            } else if (keyWord == "Work") {
                return (Work[UnityEngine.Random.Range(0, Work.Length)]);
            } else if (keyWord == "School") {
                return (School[UnityEngine.Random.Range(0, School.Length)]);
            } else if (keyWord == "Home") {
                return (Home[UnityEngine.Random.Range(0, Home.Length)]);
            } else {
                // The int Random.Range excludes its upper bound, so this yields 0 to 5 and 5 takes
                // the last branch. Values 2 and 4 give the same phrase, so that wording comes up
                // twice as often.
                int RandomType = Random.Range(0, 6);

                if (RandomType == 0) {
                    return "带我 " + keyWord; // "Take me to " + keyWord
                } else if (RandomType == 1) {
                    return keyWord + ", 请"; // keyWord + ", please"
                } else if (RandomType == 2) {
                    return "带我去 " + keyWord; // "Take me to " + keyWord
                } else if (RandomType == 3) {
                    return "我们去 " + keyWord; // "Let's go to " + keyWord
                } else if (RandomType == 4) {
                    return "带我去 " + keyWord; // "Take me to " + keyWord
                } else {
                    return "去 " + keyWord; // "Go to " + keyWord
                }
            }
        }
    }

    /// <summary>
    /// The cityIndex argument matters only when FinalorNormal is 1. Any other value reads the
    /// normal table at the saved count.
    /// </summary>
    public int returnPlacementType(int FinalorNormal, int cityIndex) {
        if (FinalorNormal == 1) {
            return PlacementType[cityIndex];
        } else {
            return NormalPlacementType[PlayerPrefs.GetInt("NormalLocationCount")];
        }
    }

    public void PlaceLastPosition(Vector3 lastDropPositiion, int FinalorNormal) {
        // Returns unchanged when no GameCanvasControl exists yet, and after one placement, because
        // set is never cleared.
        if (!GameCanvasControl.Instance || set) {
            return;
        }
        if (FinalorNormal == 1) {
            var cityIndex = GameCanvasControl.Instance.cityInfoIndex;
            savedCityIndex = cityIndex;
            // Once New York has been shown, city 0 is swapped for row 10, so the alternate
            // monument, label and gap are used. The swapped index is saved for the fireworks.
            if (cityIndex == 0 && PlayerPrefs.GetInt("NewYorkShown") == 1) {
                cityIndex = 10;
                savedCityIndex = cityIndex;
            }
            Monument.transform.localScale = monumentScale[cityIndex] * Vector3.one;
            Monument.transform.localPosition = monumentPosition[cityIndex];
            Monument.GetComponent<SpriteRenderer>().sprite = monumentSprite[cityIndex];

            LocationName.transform.localPosition = locationNamePosition[cityIndex];
            LocationName.setLoationName(GameCanvasControl.Instance.lastLocation[cityIndex]);

            // The gap offsets the monument from the world drop position; a drop at (5,0,0) with
            // gap (1,2,0) puts it at (6,2,0).
            transform.position = lastDropPositiion + locationGap[cityIndex];
        } else {
            var cityIndex = PlayerPrefs.GetInt("NormalLocationCount");
            Monument.transform.localScale = NormalMonumentScale[cityIndex] * Vector3.one;
            Monument.transform.localPosition = NormalMonumentPosition[cityIndex];
            Monument.GetComponent<SpriteRenderer>().sprite = NormalMonumentSprite[cityIndex];

            LocationName.transform.localPosition = NormalLocationNamePosition[cityIndex];
            LocationName.setLoationName(NormalMonumentName[cityIndex]);

            transform.position = lastDropPositiion + NormalLocationGap[cityIndex];
        }

        set = true;

    }

    public void ActivateFireWorks() {
        // The first burst comes after 0.2 s. After that, PlayParticelEffect reschedules itself.
        Invoke("PlayParticelEffect", 0.2f);
    }

    void PlayParticelEffect() {
        float mul = 1;

        // Range(0, 2) returns 0 or 1, so each burst picks the left or right side with even odds.
        if (UnityEngine.Random.Range(0, 2) == 0) {
            mul = -1;
        }

        // With padding x of 2, x lands in [-2.35, -1.65] or [1.65, 2.35]. The y value falls
        // anywhere from 0 up to the padding height.
        float x = (mul) * ParticlePadding[savedCityIndex].x + UnityEngine.Random.Range(-0.35f, 0.35f);
        float y = UnityEngine.Random.Range(0, ParticlePadding[savedCityIndex].y);

        var particleAttachmentPosition = transform.position + new Vector3(x, y, 0);

        Instantiate(MonumentParticle[UnityEngine.Random.Range(0, MonumentParticle.Length)]).transform.position = particleAttachmentPosition;

        // Haptics follow the vibration setting and sound the audio setting. Both stop once the
        // level is complete, while particles keep spawning.
        if (SettingsPanelControl.Instance.VibrationOn && !Car.LevelComplete) {
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
        }
        if (!Car.LevelComplete) {
            AudioManager.Instance.playSFX("FireWork", .25f);
        }

        // This reschedule has no condition, so every burst queues the next one 1.5 s later.
        Invoke("PlayParticelEffect", 1.5f);
    }
}
