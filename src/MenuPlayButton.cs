/*
 * Drives the main menu. It starts the menu music on Start and loads scene index 1 to play. It
 * swaps between the menu and credits views by changing the parent image sprite and toggling the
 * option buttons and the credits object.
 */
using UnityEngine;

public class MenuPlayButton : MonoBehaviour
{
    public Sprite tCredits; // this is for credits
    public Sprite tMenuScreen; // this is for menu
    public GameObject CreditsObject;
    public GameObject[] MenuOptions = new GameObject[3];

    [SerializeField]
    private AudioClip MenuSoundtrack;

    // Use this for initialization
    void Start () {
        Camera.main.GetComponent<AudioController>().PlayMusic(MenuSoundtrack);
    }

    // Update is called once per frame
    void Update () {
    
    }
    public void ChangeScenePlay()
    {
        Application.LoadLevel(1);

    }
    public void ChangeSceneCredits()
    {
        // The credits and menu methods are mirror steps, and each must toggle the same objects in
        // opposite directions.
        this.GetComponentInParent<UnityEngine.UI.Image>().sprite = tCredits;

        foreach(GameObject g in MenuOptions)
            g.SetActive(false);

        CreditsObject.SetActive(true);
    }
    public void ChangeSceneCredToMenu()
    {
        this.GetComponentInParent<UnityEngine.UI.Image>().sprite = tMenuScreen;

        foreach (GameObject g in MenuOptions)
            g.SetActive(true);

        CreditsObject.SetActive(false);

    }
}
