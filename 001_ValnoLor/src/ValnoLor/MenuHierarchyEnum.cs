/*
 * Declares a menu hierarchy enum with Main and fifty numbered levels, plus a plain string
 * key/value struct.
 */
using UnityEngine;
namespace ValnoLor
{
    public enum MenuHierarchyEnum
    {
        Main, M1,M2,M3, M4, M5, M6, M7, M8, M9, M10,
        M11, M12,  M13, M14, M15, M16, M17, M18, M19, M20,
        M21, M22, M23, M24, M25, M26, M27, M28, M29, M30,
        M31, M32, M33, M34, M35, M36, M37, M38, M39, M40,
        M41, M42, M43, M44, M45, M46, M47, M48, M49, M50,
        /// <summary>
        /// An alias that shares M1's value of 1; Main is 0.
        /// </summary>
        MAINLEVEL_MENU = M1
    }
    struct MyDictionary
    {
        public string Key;
        public string Value;
    }
}
