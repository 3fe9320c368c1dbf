using UnityEngine;
namespace ValnoLor
{
    /// <summary>
    /// 菜单条目 的基础表现行为(使用之前你应该先了解，父子关系的建立和使用（名称任意）)
    /// </summary>
    public class MenuHierarchyBase : MonoBehaviour
    {
        /// <summary>
        /// 现阶段的子级别菜单
        /// </summary>
        [SerializeField]
        private MenuHierarchyEnum currentChildrenMenuLevel = MenuHierarchyEnum.M1;
        /// <summary>
        /// 父类菜单
        /// </summary>
        public MenuHierarchyBase Parent;
        /// <summary>
        /// 自己属于什么菜单层级(请不要选择Main，Main保留给父类菜单界面)
        /// </summary>
        public MenuHierarchyEnum SelfMenuLevel = MenuHierarchyEnum.M1;
        /// <summary>
        /// 已订阅其事件的父类菜单
        /// </summary>
        private MenuHierarchyBase subscribedParent;

        /// <summary>
        /// 菜单进入事件代理
        /// </summary>
        /// <param name="menuHierarchyObject">菜单条目</param>
        /// <param name="menuLevel">菜单自身的层级</param>
        public delegate void MenuHierarchyEventHandler(MenuHierarchyBase menuHierarchyObject,MenuHierarchyEnum menuLevel);

        /// <summary>
        /// 菜单条目进入事件
        /// </summary>
        public event MenuHierarchyEventHandler menuHierarchyEvent;
        /// <summary>
        /// 现阶段的子级别菜单
        /// </summary>
        public MenuHierarchyEnum CurrentChildrenMenuLevel
        {
            // Setting this property always raises menuHierarchyEvent, even when the value does not
            // change, so every subscribed child re-evaluates its show or hide state.
            get
            {
                return currentChildrenMenuLevel;
            }
            set
            {
                currentChildrenMenuLevel = value;
                if(menuHierarchyEvent != null)
                    menuHierarchyEvent(this,currentChildrenMenuLevel);
            }
        }

        #region 标准为虚函数
        protected virtual void awake()
        {
        }
        protected virtual void start()
        {
        }

        protected virtual void showChildren()
        {
        }

        protected virtual void hideChildren()
        {
        }
        #endregion 标准为虚函数

        #region Unity函数
        /// <summary>
        /// Subscription to the parent happens in Awake, before any Start runs. That way a root's
        /// Start can broadcast its initial level to children that are already listening.
        /// </summary>
        void Awake()
        {
            awake();
            // Calling it again first unsubscribes from the parent it subscribed to before, so each
            // change runs showChildren or hideChildren once.
            ResetMenuHierarchyEvent();
        }
        /// <summary>
        /// A child shows its own children only when the parent's current level equals this item's
        /// level, and hides them otherwise.
        /// </summary>
        private void Parent_menuHierarchyEvent(MenuHierarchyBase menuHierarchyObject,MenuHierarchyEnum menuLevel)
        {
            if(menuLevel == SelfMenuLevel)
            {
                showChildren();
            }
            else
            {
                hideChildren();
            }
        }

        void Start()
        {
            // An item with no parent becomes the Main root. Reassigning its own field fires the
            // event so children start in the correct shown or hidden state.
            if(Parent == null)
            {
                SelfMenuLevel = MenuHierarchyEnum.Main;
                CurrentChildrenMenuLevel = currentChildrenMenuLevel;
            }
            start();
        }


        void Update()
        {

        }


        /// <summary>
        /// OnClick is not a built-in Unity callback; it only runs if something invokes it by name,
        /// for example via SendMessage.
        /// </summary>
        void OnClick()
        {
            onclick();
        }

        /// <summary>
        /// A destroyed item leaves its parent's event, so the parent no longer keeps or calls it.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if(subscribedParent != null)
                subscribedParent.menuHierarchyEvent -= Parent_menuHierarchyEvent;
        }

        #endregion Unity函数

        /// <summary>
        /// 点击时该做什么
        /// </summary>
        protected virtual void onclick()
        {
            // Clicking selects this item's level on its parent. The parent then broadcasts the
            // change, so sibling items at other levels hide.
            if(Parent != null)
                Parent.CurrentChildrenMenuLevel = SelfMenuLevel;
        }
        /// <summary>
        /// 重新设置事件委托
        /// </summary>
        public void ResetMenuHierarchyEvent()
        {
            if(subscribedParent != null)
                subscribedParent.menuHierarchyEvent -= Parent_menuHierarchyEvent;
            subscribedParent = Parent;
            if(Parent != null)
            {
                Parent.menuHierarchyEvent += new MenuHierarchyEventHandler(Parent_menuHierarchyEvent);
            }
        }


    }
}
