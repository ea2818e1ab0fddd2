/*
 * Keeps a reusable set of floating score labels. Awake makes ten under the in-game UI, all flying
 * to the same target point, and PopScore hands out a free one, adding one more label when all are
 * busy.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class EndlessPool : SingletonObj<EndlessPool>
{
    [SerializeField]
    private EndlessScore endlessScore;
    [SerializeField]
    private Transform ingameUi;

    private List<EndlessScore> scores;
    private Vector3 targetPosition;

    private void Awake()
    {
        scores = new List<EndlessScore>();

        targetPosition.Set(2f, 5.5f, 0f);


        EndlessScoreCreate(10);
    }

    private void EndlessScoreCreate(int count)
    {
        for(int i = 0; i < count; i++)
        {
            EndlessScore score = Instantiate(endlessScore, ingameUi);
            score.tagetPosition = targetPosition;
            scores.Add(score);
            score.gameObject.SetActive(false);
        }
    }

    public EndlessScore PopScore()
    {
        EndlessScore score = null;
        for(int i = 0; i < scores.Count; i++)
        {
            // A label counts as free while its use flag is false. EndlessScore clears the flag
            // when its animation ends, and setting it here keeps the same label from being handed
            // out twice.
            if(!scores[i].use)
            {
                score = scores[i];
                score.use = true;
                break;
            }
        }
        if(score == null)
        {
            EndlessScoreCreate(1);
            score = scores[scores.Count - 1];
            score.use = true;
        }
        return score;
    }
}
