/*
 * Runs the spa scene: on start it turns off multi-touch, allows dragging, initializes the category
 * UI found among its children and slides two category backgrounds into place. When play ends, it
 * turns multi-touch back on. Character setup builds the spa character for the current role and
 * registers its controller in SpaData.Instance, which is where other spa code finds it.
 */
using UnityEngine;
using Game;
using ResolutionScript;

namespace Game
{
    public class SpaSceneManager : GameGenericSceneBase
    {
        [SerializeField]
        SpaCharacterControl characterController;
        
        private SpaCategoryControl m_UIControl;
        
        [SerializeField] private GameObject bg_Category;
        [SerializeField] private GameObject bg_Category1;

        /// <summary>
        /// 系统方法
        /// </summary>
        protected override void Start()
        {
            base.Start();
            // Turned off for the scene so that only one finger drives the spa tools; PlayEnd turns
            // it back on.
            Input.multiTouchEnabled = false;
            InitSpa();
        }

        protected override void PlayEnd()
        {
            Input.multiTouchEnabled = true;
            characterController = null;
            base.PlayEnd();
        }

        /// <summary>
        /// 初始化角色
        /// </summary>
        protected override void initCharacter()
        {
            base.initCharacter();
            var charName = gameGlobalData.GetRoleConfigID(gameGlobalData.GetRoleId());
            characterController.Init(charName, gameGlobalData.GetRoleId());
            // Other spa components, such as SpaMaskControl through SpaData.CharacterControl, reach
            // the character through this shared slot rather than through the scene.
            SpaData.Instance.m_CharacterControl = characterController;
        }

        private void InitSpa()
        {
            SpaData.Instance.canDrag = true;
            m_UIControl = GetComponentInChildren<SpaCategoryControl>();
            m_UIControl.InitCategory();

            // Both backgrounds tween over half a second, to local X -64 and -70.
            LeanTween.moveLocalX(bg_Category, -64f, 0.5f);
            LeanTween.moveLocalX(bg_Category1, -70f, .5f);
        }

        public override int GetSceneCompleteXP()
        {
            return gameGLDData.m_EpisodePlanData.m_LevelProgressionXP_Doctor_SPA;
        }
    }
}
