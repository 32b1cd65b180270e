using UnityEngine;

public class HitReaction : MonoBehaviour
{
    /// <summary>
    /// Counts the round for this fighter's side before reporting it, since WeHaveAWinner reads the
    /// count for an early clinch.
    /// </summary>
    public void GameWonByTime()
    {
        RoundManager roundManager = FindObjectOfType<RoundManager>();

        if (CompareTag("Player"))
        {
            roundManager.levelManager.levelController.roundWinPlayer++;
        }
        else if (CompareTag("Enemy"))
        {
            roundManager.levelManager.levelController.roundWinOpponent++;
        }

        roundManager.WeHaveAWinner(tag, GetComponent<Animator>(), "Time");
    }
}
