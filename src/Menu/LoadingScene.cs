/*
 * Starts the pending scene load as soon as the Loading scene begins.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Menu
{
    public class LoadingScene : MonoBehaviour
    {
        void Start()
        {
            Manager.LoadSceneManager.Instance.StartLoad();
        }
    }
}
