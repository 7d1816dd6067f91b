/*
 * A component whose Awake, Start and Update callbacks are all empty.
 */
using UnityEngine;
//移动MM支付组件
public class MMPay : MonoBehaviour {

	void Awake () {
	}

    void Start()
    {
    }

	void Update () {
	
	}
}
