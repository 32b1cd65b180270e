/*
 * Runs the round intro and the round clock. CountDownTimer plays the round, round-number,
 * get-ready and fight clips one after another, waiting for each clip's length. It then ticks the
 * clock down once per second from the configured minutes and seconds. At zero it calls
 * GameWonByTime on the HitReaction of whichever side's DamageManager has the larger fill.
 */
using TMPro;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    [Header("Count Down Time\n")]
    [SerializeField,Range(0f,59f)] private int minute;
    [SerializeField,Range(0f,59f)] private int second;

    [Header("Count Down Display\n")]
    [SerializeField] private TMP_Text countDownTimeText;

    private int minuteDown;
    private int secondDown;

    [SerializeField] private RoundManager roundManager;

    [SerializeField] private AudioSource audioSourceRound;
    [SerializeField] private AudioClip roundClip;
    [SerializeField] private AudioClip fightClip;
    [SerializeField] private AudioClip getReadyClip;
    [SerializeField] private List<AudioClip> roundNumbers;

    [SerializeField] private GameObject getReady;
    [SerializeField] private GameObject fight;

    private float AudioSwitcher(AudioClip audioClip)
    {
        audioSourceRound.clip = audioClip;
        audioSourceRound.Play();
        // Returning the clip length lets the caller wait exactly as long as the clip plays.
        return audioClip.length;
    }

    public IEnumerator CountDownTimer(int roundNumber)
    {
        // CountDownStart is called with true before the intro and with false after it, bracketing
        // the whole announcement.
        roundManager.levelManager.CountDownStart(true);

        yield return new WaitForSeconds(AudioSwitcher(roundClip));
        // Round numbers are 1-based, so round 1 plays roundNumbers[0], and the list needs one clip
        // per possible round, five for a boss match.
        yield return new WaitForSeconds(AudioSwitcher(roundNumbers[roundNumber-1]));
        
        getReady.SetActive(true);
        yield return new WaitForSeconds(AudioSwitcher(getReadyClip));
        getReady.SetActive(false);
        fight.SetActive(true);
        yield return new WaitForSeconds(AudioSwitcher(fightClip));
        fight.SetActive(false);

        roundManager.levelManager.CountDownStart(false);

        minuteDown = minute;
        secondDown = second;
        while (true)
        {            
            // The zero check comes before the decrement, so a clock set to 0:00 ends on the first
            // pass. A clock set to 1:00 first shows 0:59 and ends on the pass after the 60th
            // one-second wait.
            if (minuteDown == 0 && secondDown == 0)
            {
                if (!gameEnd)
                {
                    // A tie falls to the else branch, so equal fills call GameWonByTime on the
                    // opponent's side.
                    if (damageManagerPlayer.fillPlayer > damageManagerOppo.fillOpponent)
                    {
                        damageManagerPlayer.transform.GetComponent<HitReaction>().GameWonByTime();
                    }
                    else
                    {
                        damageManagerOppo.transform.GetComponent<HitReaction>().GameWonByTime();
                    }

                    // gameEnd stays set on this instance, so a later run of the coroutine that
                    // reaches zero skips the call.
                    gameEnd = true;
                }               

                countDownTimeText.text = minuteDown.ToString() + " <font=\"LiberationSansSDF1\"><color=#FFFFFF> : </font> " + secondDown.ToString();
                yield break;
            }
            else if (secondDown == 0 && minuteDown != 0)
            {
                
                minuteDown--;
                secondDown = 59;
            }
            else
            {
                secondDown--;
            }          

            countDownTimeText.text = minuteDown.ToString() + " <font=\"LiberationSansSDF1\"><color=#FFFFFF> : </font> " + secondDown.ToString();
            yield return new WaitForSeconds(1f);
        }
    }

    [SerializeField] private DamageManager damageManagerPlayer;
    [SerializeField] private DamageManager damageManagerOppo;
    bool gameEnd;
}
