using UnityEngine;

namespace Game
{
    /// <summary>
    /// 特定机型对界面对主动偏移
    /// </summary>
    public class GameFixIphoneXTip : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {
            if (GameGlobalData.IsSafeArea())
            {
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Shifts the local y position by addY, only on devices where GameGlobalData.IsSafeArea
        /// returns true.
        /// </summary>
        public void SetIphoneXPosY(float addY)
        {
            if (GameGlobalData.IsSafeArea())
            {
                transform.SetLocal_Y(transform.localPosition.y + addY);
            }
        }

    }
}
