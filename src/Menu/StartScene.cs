using UnityEngine;
using UnityEngine.SceneManagement;

namespace Menu
{
    /// <summary>
    /// Splash screen that opens the "Init" scene once more than one second of scaled game time has
    /// passed.
    /// </summary>
    public class StartScene : MonoBehaviour
    {
        private float currentTime;
        //Represents the 1 second.
        private const float waitTime = 1f;

        /// <summary>
        /// Time.deltaTime follows Time.timeScale, so a timeScale of zero keeps this screen open.
        /// </summary>
        private void Update()
        {
            //currentTime Update
            currentTime = currentTime + Time.deltaTime;
            //If  currentime is 1 second, move to next Scene.
            if (currentTime > waitTime) 
            {
                // The scene name must match a scene added to the build settings.
                SceneManager.LoadScene("Init");
            }


        }
    }
}
