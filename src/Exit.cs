using UnityEngine;


public class Exit : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Exitgame()
    {
        // Application.Quit is ignored in the editor and only closes a built player.
        Application.Quit();
    }
}
