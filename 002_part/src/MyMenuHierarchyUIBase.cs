/*
 * Derives from MenuHierarchyBase and adds nothing; MyButtonUI builds on it.
 */
using UnityEngine;
using ValnoLor;

public class MyMenuHierarchyUIBase : MenuHierarchyBase
{

}
