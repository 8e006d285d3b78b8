using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleFunctions : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Submit"))
        {
            SceneManager.LoadScene("Character Select Screen");
        }

        if (Input.GetButtonDown("Jump"))
        {
            SceneManager.LoadScene("Character Select Screen");
        }
    }
}
