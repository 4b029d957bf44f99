/*
 * Component whose fadaoju method logs a message and forwards a fixed argument to
 * UI_Over.Instance.fadaoju.
 */
using UnityEngine;

namespace DefaultNamespace
{
    public class Over_fadaoju:MonoBehaviour
    {
        public static Over_fadaoju over_fadaoju;

        private UI_Over ui_over;

        public void fadaoju()
        {
            Debug.Log("发道具");
            UI_Over.Instance.fadaoju("111");
        }
        
       
    }
}
