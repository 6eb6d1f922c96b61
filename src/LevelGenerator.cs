using UnityEngine;

/// <summary>
/// Turns the saved CurrentLevel into the level's city, landmark type, passengers and crossings, then has
/// GenerateRoad lay the road.
/// </summary>
public class LevelGenerator : MonoBehaviour
{
    public GenerateRoad GR;

    public void generateRoadMap()
    {
        if (PlayerPrefs.GetInt("CurrentLevel") == 0)
        {
            PlayerPrefs.SetInt("CurrentLevel", 1);
        }
        int level = PlayerPrefs.GetInt("CurrentLevel");

        int city;
        if (level <= 5) city = 0;
        else if (level <= 12) city = 1;
        else if (level <= 20) city = 2;
        else city = 3 + (level - 21) / 10;
        if (city > 9)
        {
            PlayerPrefs.SetInt("NewYorkShown", 1);
            city %= 10;
        }
        GR.GCC.cityInfoIndex = city;

        // The last level of a city is the one before setCompletionText's next city.
        int nextLevel = level + 1;
        bool finalLevel = nextLevel == 6 || nextLevel == 13 || nextLevel == 21 || (level >= 21 && level % 10 == 0);
        GR.LDC.FinalorNormal = finalLevel ? 1 : 0;

        int numberOfMen = Mathf.Min(5, 2 + (level - 1) / 4);
        int numberOfCrossings = Mathf.Min(4, level / 2);
        GR.LayRoad(numberOfMen, numberOfCrossings);
    }
}
