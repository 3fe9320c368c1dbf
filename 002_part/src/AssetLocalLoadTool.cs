/*
 * Declares AssetLocalLoadTool as a subclass of UnityAssetLoadToolKit that adds no members.
 */
using UnityEngine;
using ValnoLor;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

public class AssetLocalLoadTool : UnityAssetLoadToolKit {
	

}
