/*
 * Labels every child location marker for the current city. Start reads the city from
 * GameCanvasControl.Instance, copies that city's name list and the shared Location_Index list into
 * fresh arrays, and passes them to assignlocationandName. That method shuffles both arrays in step
 * and then walks the children in hierarchy order. Each child's LocationControl gets a sprite
 * chosen through the shuffled index and the name at the same position, and the names cycle back to
 * the first when there are more children than names.
 */
using System.Collections.Generic;
using UnityEngine;


public class LocationGenerator : MonoBehaviour
{
    public List<string> Paris_Locations;
    public List<string> NewYorkLocations;
    public List<string> LondonLocations;
    public List<string> CairoLocations;
    public List<string> PisaLocations;
    public List<string> MoscowLocations;
    public List<string> AgraLocations;
    public List<string> BrazilLocations;
    public List<string> SanFranciscoLocqtions;
    public List<string> SydneyLocations;
    public Sprite[] locationSprite = new Sprite[8];
    /// <summary>
    /// Sprite indices into locationSprite, shuffled in step with the names, so this list needs at
    /// least as many entries as the longest city list and each value must be a valid locationSprite
    /// index.
    /// </summary>
    public List<int> Location_Index;

    /// <summary>
    /// Fisher-Yates shuffle that applies the same swaps to both arrays, so each name keeps its
    /// sprite index at the same position; the int form of Random.Range excludes its upper bound, so
    /// r runs from t to Length-1 and a slot may swap with itself. Only the first location.Length
    /// entries of locationPosition are moved.
    /// </summary>
    void ReshuffleLocation(string[] location, int[] locationPosition)
    {
        for (var t = 0; t < location.Length; t++)
        {
            string tmp1 = location[t];
            int tmp2 = locationPosition[t];
            int r = Random.Range(t, location.Length);
            location[t] = location[r];
            locationPosition[t] = locationPosition[r];
            location[r] = tmp1;
            locationPosition[r] = tmp2;

        }

    }
    // Start is called before the first frame update
    void Start()
    {
        // City holds a single value, so at most one of these blocks runs; ToArray makes new
        // arrays, so the shuffle leaves the inspector lists in their order.
        if (GameCanvasControl.Instance.City == GameCanvasControl.CityName.NewYorkCity){
        string[] Locations = NewYorkLocations.ToArray();
        int[] locationIndex= Location_Index.ToArray();
        assignlocationandName(Locations,locationIndex);
        }
        if(GameCanvasControl.Instance.City==GameCanvasControl.CityName.Sydney){
            string[] Locations = SydneyLocations.ToArray();
        int[] locationIndex= Location_Index.ToArray();
        assignlocationandName(Locations,locationIndex);
        }
        if(GameCanvasControl.Instance.City==GameCanvasControl.CityName.London){
            string[] Locations = LondonLocations.ToArray();
        int[] locationIndex= Location_Index.ToArray();
        assignlocationandName(Locations,locationIndex);
        }
        if(GameCanvasControl.Instance.City==GameCanvasControl.CityName.Paris){
              string[] Locations = Paris_Locations.ToArray();
        int[] locationIndex= Location_Index.ToArray();
        assignlocationandName(Locations,locationIndex);
        }
        if(GameCanvasControl.Instance.City==GameCanvasControl.CityName.Egypt){
                string[] Locations = CairoLocations.ToArray();
        int[] locationIndex= Location_Index.ToArray();
        assignlocationandName(Locations,locationIndex);
        }
        if(GameCanvasControl.Instance.City==GameCanvasControl.CityName.Italy){
                  string[] Locations = PisaLocations.ToArray();
        int[] locationIndex= Location_Index.ToArray();
        assignlocationandName(Locations,locationIndex); 
        }
        if(GameCanvasControl.Instance.City==GameCanvasControl.CityName.Moscow){
                 string[] Locations = MoscowLocations.ToArray();
        int[] locationIndex= Location_Index.ToArray();
        assignlocationandName(Locations,locationIndex);
        }
        if(GameCanvasControl.Instance.City==GameCanvasControl.CityName.India){
            string[] Locations = AgraLocations.ToArray();
        int[] locationIndex= Location_Index.ToArray();
        assignlocationandName(Locations,locationIndex);
        }
         if(GameCanvasControl.Instance.City==GameCanvasControl.CityName.SanFrancisco){
            string[] Locations = SanFranciscoLocqtions.ToArray();
        int[] locationIndex= Location_Index.ToArray();
        assignlocationandName(Locations,locationIndex);
        }
        if(GameCanvasControl.Instance.City==GameCanvasControl.CityName.Brazil){
             string[] Locations = BrazilLocations.ToArray();
        int[] locationIndex= Location_Index.ToArray();
        assignlocationandName(Locations,locationIndex);
        }


    }

    void assignlocationandName(string[] locations,int[] locationIndex){
        ReshuffleLocation(locations, locationIndex);
        int newlcation=0;
        // Example: with 3 names and 5 children, the children get positions 0, 1, 2, 0, 1,
        // repeating both the names and their paired sprites.
        foreach(Transform location in transform){
            location.GetComponent<LocationControl>().setSpriteAndName(locationSprite[locationIndex[newlcation]],locations[newlcation]);
            newlcation++;
            if(newlcation>=locations.Length){
                newlcation=0;
            }
        }
    }
}
