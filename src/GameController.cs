using UnityEngine;

/// <summary>
/// State of the current climb and the pages shown when it ends; the revive page gives way to them.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;

    public enum GameState { Playing, Lost, EnteringName }

    public GameState gameState = GameState.Playing;
    /// <summary>
    /// Revives left in this climb; YouDiedPage counts them down.
    /// </summary>
    public int allowRevive = 2;

    public GameObject losePage;
    public GameObject noNamePage;
    public GameObject revivePage;

    private void Awake()
    {
        instance = this;
    }

    public void LoseGame()
    {
        gameState = GameState.Lost;
        revivePage.SetActive(false);
        losePage.SetActive(true);
    }

    public void GameDieingNoName()
    {
        gameState = GameState.EnteringName;
        revivePage.SetActive(false);
        noNamePage.SetActive(true);
    }

    public void Revive()
    {
        revivePage.SetActive(false);
        gameState = GameState.Playing;
    }
}
