using System;
using UnityEngine;
using UnityEngine.UI;

public class TimeScore : MonoBehaviour
{
    private float mCurrentTime;
    public bool finished;
    [SerializeField]
    private Text PopUpText;
    private string OutputString;
    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {

        // Time counts from Start and never stops, even after finished is set.
        mCurrentTime += Time.deltaTime;

        // The first 4 characters ("00:0") are dropped. For example, 75.5 s is shown as "1:15.50",
        // and a whole 75 s gets ".00" appended to give "1:15.00".
        string editString = TimeSpan.FromSeconds(mCurrentTime).ToString(); // because TimeSpan shows more than our magic columns
        if (editString.Length > 8)
            OutputString = editString.Substring(4, 7);
        else
            OutputString = editString.Substring(4) + ".00";
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // The text is written once, on entry, with the time reached at that moment.
        if(other.tag == "Player")
        {
            finished = true;

            PopUpText.text = string.Format("You did it in {0}",OutputString);
        }
    }
}
