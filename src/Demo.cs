/*
 * Draws three stacked OnGUI test buttons, each calling an EasySDK static entry point: share with
 * fixed text, open feedback, and buy pay code PAYCODE_01.
 */
using UnityEngine;
   
public class Demo : MonoBehaviour {

	void OnGUI() {  
        if (GUI.Button(new Rect(200, 0, 150, 80), "Share"))
        {
            Debug.Log("1");
			EasySDK.CallShare("分享内容");
        }

        if (GUI.Button(new Rect(200, 90, 150, 80), "Feedback"))
        {
            EasySDK.CallFeedBack();
        }

        if (GUI.Button(new Rect(200, 180, 150, 80), "Pay"))
        {
            Debug.LogWarning("Pay0");
            EasySDK.CallPay("PAYCODE_01");
        }
	}
}
