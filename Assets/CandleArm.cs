/*
 * Moves this object endlessly between randomly chosen pathNode positions, each leg linear and
 * lasting one to three seconds.
 */
using UnityEngine;
using DG.Tweening;
public class CandleArm : MonoBehaviour {

    //move path point set
    public Transform[] pathNode;
    // Use this for initialization
    void Start()
    {
        OnMoveDone();
    }

    void OnMoveDone()
    {
        // pathNode must hold at least one node, and the same node can be picked twice in a row.
        Transform goNode = pathNode[Random.Range(0, pathNode.Length)];
        transform.DOMove(goNode.position, Random.Range(1.0f, 3.0f)).SetEase(Ease.Linear).OnComplete(() =>
        {
            OnMoveDone();
        });
    }
}
