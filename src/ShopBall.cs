/*
 * Holds a shop slot's ball number and whether it is locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopBall : MonoBehaviour {
    public int ballIndex;   //对应的球的编号， 0-49
    public bool isLock; //对应的球是否还没有被解锁

}
