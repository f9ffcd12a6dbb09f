// Stand-in for the Hub sign-in SDK (namespace DRATADEXHub2Plugin): carries the hub's answers back to the caller's object.
using System.Collections.Generic;
using UnityEngine;

namespace DRATADEXHub2Plugin
{
    /// <summary>
    /// Sits on the object that asked. Each answer goes out on a later frame by SendMessage, so the
    /// request call has returned before its callback runs, as with the device SDK.
    /// </summary>
    public class CHubAnswerQueue : MonoBehaviour
    {
        private Queue<KeyValuePair<string, string>> m_Answers = new Queue<KeyValuePair<string, string>>();

        public static void Post(GameObject rTarget, string strCallback, string strJSON)
        {
            if (rTarget == null || string.IsNullOrEmpty(strCallback))
            {
                return;
            }

            CHubAnswerQueue rQueue = rTarget.GetComponent<CHubAnswerQueue>();
            if (rQueue == null)
            {
                rQueue = rTarget.AddComponent<CHubAnswerQueue>();
            }
            rQueue.m_Answers.Enqueue(new KeyValuePair<string, string>(strCallback, strJSON));
        }

        void Update()
        {
            // Answers posted while these are sent wait for the next frame.
            int nCount = m_Answers.Count;
            for (int i = 0; i < nCount; ++i)
            {
                KeyValuePair<string, string> rAnswer = m_Answers.Dequeue();
                gameObject.SendMessage(rAnswer.Key, rAnswer.Value, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
