/*
 * Static helpers that toggle GameObject active state and collect or filter the direct children of
 * a GameObject or MonoBehaviour. Every visibility setter ends in a null check and an activeSelf
 * comparison before SetActive, and the array overloads loop into the single-object ones. Child
 * lookups copy a Transform's direct children into an array, and the filter methods are lazy
 * iterators that run their predicates only while the result is enumerated.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class UnityGameObjectControl
    {
        /// <summary>
        /// 设置gameObject隐藏还是显示
        /// </summary>
        /// <param name="state">true为显示，false为隐藏</param>
        public static void SetGameObjectState(GameObject gameObject, bool state)
        {
            // Unity's overloaded equality also reports a destroyed object as null, so destroyed or
            // missing objects are skipped without an exception.
            if (gameObject == null)
                return;
            // SetActive is called only when the requested state differs from activeSelf, so a
            // request that changes nothing leaves the object untouched.
            if (gameObject.activeSelf != state)
                gameObject.SetActive(state);
        }
        /// <summary>
        /// 设置gameObject是活动的还是非活动的
        /// </summary>
        /// <param name="state">true是活动的，false是非活动的</param>
        public static void SetGameObjectState(GameObject[] gameObjects, bool state)
        {
            // Each element goes through the single-object overload, so null entries inside the
            // array are skipped.
            foreach (GameObject child in gameObjects)
            {
                SetGameObjectState(child, state);
            }
        }

        /// <summary>
        /// 获取此选定gameobject下的子集
        /// </summary>
        /// <param name="selfGameObject">当前选定的对象</param>
        /// <param name="includeInactive">是否把目前状态为不活动的子集对象也添加到集合中</param>
        public static GameObject[] GetChildrens(this GameObject selfGameObject, bool includeInactive = false)
        {
            if (selfGameObject == null)
                return null;

            List<GameObject> children = new List<GameObject>();
            // Enumerating a Transform yields its direct children in sibling order, active or
            // inactive; grandchildren are not included.
            foreach (Transform child in selfGameObject.transform)
            {
                children.Add(child.gameObject);
            }
            // A GameObject with no children gives an empty array, while a null GameObject gives
            // null.
            return children.ToArray();
        }

        public static GameObject[] GetAllChildren(this MonoBehaviour monoBehaviour, bool includeInactive = false)
        {
            if (monoBehaviour == null)
                return null;
                       
            List<GameObject> children = new List<GameObject>();
            foreach (Transform child in monoBehaviour.transform)
            {
                children.Add(child.gameObject);
            }
            return children.ToArray();
        }

        /// <summary>
        /// 扩展MonoBehaviour。传入选定的GameObject对象集合。设置对象隐藏还是显示
        /// </summary>
        /// <param name="state">true为显示，false为隐藏</param>
        public static void SetGameObjectState(this MonoBehaviour monoBehaviour, GameObject[] gameObjects, bool state)
        {
            if (gameObjects == null || gameObjects.Length < 1)
                return;
            for (int i = 0; i < gameObjects.Length; i++)
            {
                // This call resolves to the MonoBehaviour overload below, which reads only the
                // GameObject and the state.
                SetGameObjectState(monoBehaviour, gameObjects[i], state);
            }
        }
        /// <summary>
        /// 扩展MonoBehaviour。传入选定的GameObject对象。设置对象隐藏还是显示
        /// </summary>
        public static void SetGameObjectState(this MonoBehaviour monoBehaviour, GameObject gameObject, bool state)
        {
            if (gameObject == null)
                return;
            if (gameObject.activeSelf != state)
                gameObject.SetActive(state);
        }

        /// <summary>
        /// 扩展MonoBehaviour，传入选定的GameObject对象集合，以及筛选条件。获取结果集
        /// </summary>
        public static IEnumerable<GameObject> GetGameObjectWhere(this MonoBehaviour monoBehaviour, IEnumerable<GameObject> list, Func<bool> func)
        {
            // Deferred: nothing runs until the result is enumerated, and each new enumeration
            // reruns the loop and the predicate.
            foreach (var item in list)
            {
                // The predicate receives no element, so whether an item is yielded depends only on
                // what func itself reads at that moment.
                if (func())
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// 扩展MonoBehaviour，传入选定的GameObject对象及相关脚本。以及筛选条件。获取结果集
        /// </summary>
        public static IEnumerable<T> GetGameObjectWhere<T>(this MonoBehaviour monoBehaviour, IEnumerable<T> list, Func<T, bool> func)
        {
            foreach (var item in list)
            {
                // Here the element is passed in, so for example func = x => x != null yields every
                // non-null element of list, in order.
                if (func(item))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// 扩展MonoBehaviour。传入选定的GameObject对象。以及筛选子集条件。获取子集对象
        /// </summary>
        public static IEnumerable<T> GetGameObjectByChildrenWhere<T>(this MonoBehaviour monoBehaviour, Func<GameObject, bool> func)
        {
            // Only direct children of the behaviour's own GameObject are tested, because
            // GetChildrens walks one Transform level.
            foreach (var item in GetChildrens(monoBehaviour.gameObject))
            {
                if (func(item))
                {
                    // GetComponent gives null for a child that lacks T, so the sequence can
                    // contain nulls.
                    yield return item.GetComponent<T>();
                }
            }
        }
        /// <summary>
        /// 扩展MonoBehaviour。筛选GameObject。返回满足筛选条件的GameObject集合（筛选条件没有子级）
        /// </summary>
        public static IEnumerable<GameObject> GetChildrenWhere(this MonoBehaviour monoBehaviour, Func<bool> func)
        {
            foreach (var item in monoBehaviour.GetAllChildren(true))
            {
                if (func())
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// 扩展MonoBehaviour。筛选GameObject。返回满足筛选条件的GameObject集合（筛选条件有子级）
        /// </summary>
        public static IEnumerable<GameObject> GetChildrenWhere<T>(this MonoBehaviour monoBehaviour, Func<T, bool> func)
        {
            foreach (var item in monoBehaviour.GetAllChildren(true))
            {
                // func receives the child's T component, which is null for a child without one, so
                // the predicate has to cope with null.
                if (func(item.GetComponent<T>()))
                {
                    yield return item;
                }
            }
        }
    }
}
