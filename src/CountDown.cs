/*
 * Shows a countdown from numberStart, with the back sprite's fill draining by frame time so each
 * number lasts about a second. Whenever the fill runs out it refills and the number steps down; on
 * reaching zero, each listed target gets its method called by SendMessage with its string
 * parameter. Enabling the object resets it through Init, an active frontObject pauses the drain,
 * and CountDownStop halts it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CountDown : MonoBehaviour {

    [System.Serializable]
    public class SendObject
    {
        /// <summary>
        /// Receives methodName with stringParam; DontRequireReceiver lets a target without that
        /// method be skipped silently.
        /// </summary>
        public GameObject sendObject;
        public string methodName;
        public string stringParam;
    }

    public UISprite backSprite;
    public UISprite numberSprite;
    public int numberStart;
    private int numberCurrent;
    bool countDownFlag = true;

    //カウントがこのオブジェクトが見えている時だけ減る時に使う
    public GameObject frontObject;

    //何かのメソッドを呼びたい時はこれを使えば一発よ　但し終わった時に１回だけ
    public List<SendObject> sendObjects;

    void Awake()
    {
    }
    
    void OnEnable()
    {
        Init();
    }

    public void Init()
    {
        // Activating an inactive object runs OnEnable, which calls Init again before this call
        // goes on.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        numberCurrent = numberStart;
        countDownFlag = true;
        backSprite.fillAmount = 1;
        numberSprite.spriteName = "num_" + numberCurrent;
	}

    public void End()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
        //カウントがこのオブジェクトが見えている時だけ減るようにした
        if (frontObject != null)
        {
            if (!frontObject.activeSelf && countDownFlag)
            {
                backSprite.fillAmount -= Time.deltaTime;
            }
        }
        else if (countDownFlag)
        {
            backSprite.fillAmount -= Time.deltaTime;
        }
            


        // With numberStart 3, the sends fire as the third refill shows num_0.
        if (backSprite.fillAmount <= 0)
        {
            backSprite.fillAmount = 1;
            numberCurrent--;
            numberSprite.spriteName = "num_" + numberCurrent;
            if (numberCurrent == 0)
            {
                for(int i = 0; i< sendObjects.Count ; i++)
                {
					if (sendObjects[i].sendObject != null)
					{
	                   sendObjects[i].sendObject.SendMessage(sendObjects[i].methodName,sendObjects[i].stringParam, SendMessageOptions.DontRequireReceiver);
					}
                }
            }
        }
	}

    /// <summary>
    /// Private, but still reachable by SendMessage, for example from an entry in sendObjects.
    /// </summary>
    void CountDownStop()
    {
        //二段階目以上のカウントダウンをしない時
        countDownFlag = false;
    }
}
