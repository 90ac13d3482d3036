/*
 * Generates a random identity for the player character and shows it briefly in a UI panel. Start
 * reads five text assets of boy names, girl names, surnames, blood types and origins, one entry
 * per line, then creates the first character. CreateNewPlayer builds a NewCharacter from these
 * lists, writes its description into UICharacterDescription and shows the text's parent object,
 * which Update hides once PopUpLength seconds have passed. Other components read the size and
 * speed modifiers through GetPerson.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class CharacterRandomiser : MonoBehaviour
{

    [SerializeField]
    private TextAsset BoysFileLocation;
    [SerializeField]
    private TextAsset GirlsFileLocation;
    [SerializeField]
    private TextAsset LastFileLocation;
    [SerializeField]
    private TextAsset OriginFileLocation;
    [SerializeField]
    private TextAsset BloodFileLocation;

    string boysFile;
    string girlsFile;
    string lastFile;
    string originFile;
    string bloodFile;

    List<string> girlsArr;
    List<string> boysArr;
    List<string> lastArr;
    List<string> originArr;
    List<string> bloodArr;

    /// <summary>
    /// Its parent object is the panel that is shown and hidden; DeathSpawnController copies this
    /// reference to each newly spawned character.
    /// </summary>
    public Text UICharacterDescription;

    [SerializeField]
    private float PopUpLength = 4;

    /// <summary>
    /// Time.time when the panel was last shown.
    /// </summary>
    float PopUpStart;

    NewCharacter Person;


    void Start()
    {
        boysFile = BoysFileLocation.text;
        girlsFile = GirlsFileLocation.text;
        lastFile = LastFileLocation.text;
        originFile = OriginFileLocation.text;
        bloodFile = BloodFileLocation.text;

        boysArr = new List<string>();
        girlsArr = new List<string>();
        lastArr = new List<string>();
        bloodArr = new List<string>();
        originArr = new List<string>();
        // Only '\n' separates entries, and each segment between separators is added as it stands.
        char charSplit = '\n';
        string[] lineArray = boysFile.Split(charSplit);
        foreach (string line in lineArray) {
            boysArr.Add(line);
        }

        lineArray = girlsFile.Split(charSplit);
        foreach (string line in lineArray)
        {
            girlsArr.Add(line);
        }

        lineArray = lastFile.Split(charSplit);
        foreach (string line in lineArray)
        {
            lastArr.Add(line);
        }

        lineArray = bloodFile.Split(charSplit);
        foreach (string line in lineArray)
        {
            bloodArr.Add(line);
        }

        lineArray = originFile.Split(charSplit);
        foreach (string line in lineArray)
        {
            originArr.Add(line);
        }

        // Must run before CharacterMovementController.Start reads this person's modifiers.
        CreateNewPlayer();
    }

    public void CreateNewPlayer()
    {
        Person = new NewCharacter(boysArr, girlsArr, lastArr, bloodArr, originArr);
        UICharacterDescription.text = Person.GetCharacter();
        UICharacterDescription.transform.parent.gameObject.SetActive(true);
        PopUpStart = Time.time;
    }

    void Update()
    {
        // Time.time follows the time scale, so slow motion stretches the display; with the default
        // 4, a panel shown at 10 s hides after 14 s.
        if (PopUpStart + PopUpLength < Time.time)
        {
            UICharacterDescription.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Null until Start or CreateNewPlayer has run.
    /// </summary>
    public NewCharacter GetPerson()
    {
        return Person;
    }
}




/// <summary>
/// One randomly rolled character: name, gender, age, origin, blood type, and size and speed
/// multipliers.
/// </summary>
public class NewCharacter
{

    string gender;
    string first;
    string last;
    string blood;
    string age;
    string origin;

    float sizeMod;
    float speedMod;

    public NewCharacter(List<string> boysArr, List<string> girlsArr, List<string> lastArr, List<string> bloodArr,List<string> originArr)
    {
        // A new System.Random for each character; Next excludes its upper bound, so choice is 0 or
        // 1 and each index covers the whole list, but an empty list gives index 0 and throws.
        System.Random Rand = new System.Random();
        int choice = Rand.Next(0, 2);

        if (choice == 0)
        {
            gender = "M";
            first = boysArr[Rand.Next(0, boysArr.Count)];
        }
        else
        {
            gender = "F";
            first = girlsArr[Rand.Next(0, girlsArr.Count)];
        }

        last = lastArr[Rand.Next(0, lastArr.Count)];
        blood = bloodArr[Rand.Next(0, bloodArr.Count)];
        origin = originArr[Rand.Next(0, originArr.Count)];

        // 18 to 49, because the upper bound is excluded.
        age = Rand.Next(18, 50).ToString();
        
        // Unity's float Range includes both ends: size 0.9 to 1.5 and speed 0.84 to 1.15 times
        // normal.
        sizeMod = UnityEngine.Random.Range(0.9f, 1.5f);
        speedMod = UnityEngine.Random.Range(0.84f, 1.15f);

        Debug.Log(string.Format("Character generated: {0}, {1}, {2}, {3}, {4}, {5}", first, last, gender, age, origin, blood));
    }

    public string GetCharacter()
    {
        // Surname, first name, a blank line, then one labelled line each for gender, age, origin
        // and blood.
        return last + ", " + first + Environment.NewLine + Environment.NewLine + "Gender:   " + gender + Environment.NewLine + "Age:   " + age + Environment.NewLine + "Origin:   " + origin + Environment.NewLine + "Blood:   " + blood;
    }

    public float GetSizeMod()
    {
        return sizeMod;
    }
    public float GetSpeedMod()
    {
        return speedMod;
    }

}
