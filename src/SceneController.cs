/*
 * Wraps scene loading and quitting for UI buttons. Build index 0 follows tutorial completion and
 * index 1 starts the tutorial. BackToMainMenu hands off to the scene's RoundManager so round
 * counters are reset before leaving.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
    public void TutuorialCompleted()
    {
        SceneManager.LoadScene(0);
    }

    public void StartTutorials()
    {
        SceneManager.LoadScene(1);
    }

    public void LoadScene_Index(int index)
    {
        SceneManager.LoadScene(index);
    }

    public void LoadScene_Name(string name)
    {
        SceneManager.LoadScene(name);
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void BackToMainMenu()
    {
        FindObjectOfType<RoundManager>().MatchExit();
    }

}
