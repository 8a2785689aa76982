/*
 * Writes the result to this object's UILabel on Awake: Survival shows elapsed time as
 * minutes:seconds:hundredths, other modes the ScoreManager score.
 */
using UnityEngine;

public class ScoreLabel : MonoBehaviour {
    void Awake() {
        Refresh();
    }

    public void Refresh() {
        if(GameInfo.instance.gameType == GameType.Survival) {
            float time = ShotCounter.instance.survivalTime;
            int seconds = (int)time;
            int minutes	= seconds/60;

            seconds 	%= 60;
            // 65.5 seconds gives minutes 1, seconds 5 and hundredths 50, shown as "01:05:50".
            int hundredths	= (int)((time - seconds - minutes * 60) * 100);
            GetComponent<UILabel>().text = string.Format ("{0:00}", minutes) + ":" + string.Format ("{0:00}", seconds) + ":" + string.Format ("{0:00}", hundredths);
        } else {
            GetComponent<UILabel>().text = ScoreManager.instance.GetScore().ToString();
        }
    }
}
