/*
 * Tests for timed model effects, shake handling, the VR view and the NGUI inventory examples.
 * Components are activated and the loop is run for set times to check which objects are active.
 * Gyro userAcceleration drives the shake checks. VRManager loads an asset bundle file from
 * DataPath into its root and switches between VR and the other objects. Shown returns each
 * object's activeSelf in array order.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Model effects (23), the shake sensor (25), the VR view (28) and NGUI's inventory examples (30).</summary>
public class ModelSceneTests : SceneTest
{
    static GameObject Child(GameObject parent, string name)
    {
        var g = new GameObject(name);
        g.transform.parent = parent.transform;
        return g;
    }

    static bool[] Shown(GameObject[] objects) => objects.Select(g => g.activeSelf).ToArray();

    [Fact]
    public void EffectControl_ShowsThePreviewThenTheModel()
    {
        var root = new GameObject("Model");
        root.SetActive(false);
        var effect = root.AddComponent<ModelEffectControl>();
        effect.PreviewGameObject = Child(root, "Preview");
        effect.ModelGameObject = Child(root, "Body");
        effect.mTransitionDuration = 1f;
        var objects = new[] { effect.PreviewGameObject, effect.ModelGameObject };
        // Running two rounds checks that deactivation resets the effect, so the second activation
        // starts from the preview again.
        for (int shown = 0; shown < 2; shown++)
        {
            root.SetActive(true);
            Assert.Equal(new[] { true, false }, Shown(objects));
            // At 0.9 s the preview is still shown. The switch to the body comes at the full 1 s.
            EngineLoop.Run(0.9f);
            Assert.Equal(new[] { true, false }, Shown(objects));
            EngineLoop.Run(0.1f);
            Assert.Equal(new[] { false, true }, Shown(objects));
            root.SetActive(false);
            Assert.Equal(new[] { false, false }, Shown(objects));
        }
    }

    [Fact]
    public void ShowEffectControl_ShowsObjectsInTurnAllOrOneAtATime()
    {
        // Each AllShow setting gets a fresh root, so the timings restart from zero.
        foreach (bool allShow in new[] { true, false })
        {
            var root = new GameObject("Model");
            root.SetActive(false);
            var show = root.AddComponent<ModelShowEffectControl>();
            show.GameObjectArray = new[] { Child(root, "A"), Child(root, "B"), Child(root, "C") };
            // Shorter than the objects: C waits the default 2 s.
            show.mTransitionDurationArray = new[] { 9f, 0.5f };
            show.AllShow = allShow;
            root.SetActive(true);
            Assert.Equal(new[] { true, false, false }, Shown(show.GameObjectArray));
            EngineLoop.Run(0.5f);
            // B appears after its 0.5 s entry; the 9 s first entry is not waited for, since A is
            // shown at once. With AllShow off, each object that appears hides the previous one.
            Assert.Equal(new[] { allShow, true, false }, Shown(show.GameObjectArray));
            // C appears 2 s after B: not at 0.5 + 1.9 = 2.4 s, but at 2.5 s.
            EngineLoop.Run(1.9f);
            Assert.False(show.GameObjectArray[2].activeSelf);
            EngineLoop.Run(0.1f);
            Assert.Equal(new[] { allShow, allShow, true }, Shown(show.GameObjectArray));
        }
    }

    [Fact]
    public void Shake_ShowsTheNextChildLogsItVibratesAndClearEmptiesTheLabel()
    {
        var board = new GameObject("Board");
        var children = new[] { Child(board, "C0"), Child(board, "C1"), Child(board, "C2") };
        var front = new GameObject("Front").AddComponent<ModelControllerWithFrontCAM>();
        front.FrontChangeObjectBoard = board;
        // The gyro object turns gyro input on at startup. The info object writes each shake to the
        // shared label, and the clear button empties it.
        new GameObject("Gyro").AddComponent<GryoScript>();
        var label = new GameObject("Label").AddComponent<UILabel>();
        new GameObject("Info").AddComponent<GryoInfoTest>().Label = label;
        var clear = new GameObject("Clear");
        clear.AddComponent<ClearGryoTestInfoTest>().Label = label;
        EngineLoop.Step();
        Assert.True(Input.gyro.enabled);
        Assert.Equal(new[] { true, false, false }, Shown(children));

        // A y acceleration of 1.5 counts as a shake. It advances the board to its next child,
        // vibrates once and appends a line to the label.
        Input.gyro.userAcceleration = new Vector3(0, 1.5f, 0);
        EngineLoop.Step();
        Assert.Equal(new[] { false, true, false }, Shown(children));
        Assert.Single(Logs, l => l == "Handheld.Vibrate");
        Assert.EndsWith("|传感器被摇动", label.text);

        // A second shake within a second is not sent; after it, it is.
        Input.gyro.userAcceleration = Vector3.zero;
        EngineLoop.Run(0.9f);
        Assert.Equal(new[] { false, true, false }, Shown(children));
        EngineLoop.Run(0.1f);
        // A negative acceleration of the same size also counts. Exactly 1 s after the first shake
        // it is accepted and moves the board to C2.
        Input.gyro.userAcceleration = new Vector3(0, -1.5f, 0);
        EngineLoop.Step();
        Assert.Equal(new[] { false, false, true }, Shown(children));
        // The label gains one newline per shake, so two shakes give two.
        Assert.Equal(2, label.text.Split('\n').Length - 1);

        clear.SendMessage("OnClick");
        Assert.Equal("", label.text);

        // A destroyed controller no longer follows the shakes.
        Object.DestroyImmediate(front);
        Input.gyro.userAcceleration = Vector3.zero;
        EngineLoop.Run(1f);
        Input.gyro.userAcceleration = new Vector3(0, 1.5f, 0);
        EngineLoop.Step();
        // The third shake still vibrates, but with the controller gone the board stays at C2.
        Assert.Equal(3, Logs.Count(l => l == "Handheld.Vibrate"));
        Assert.Equal(new[] { false, false, true }, Shown(children));
    }

    [Fact]
    public void VRManager_LoadsTheSceneShowsItAndStops()
    {
        VRManager vr = VRManager.Instance;
        var arUI = new GameObject("ARUI");
        vr.OtherGameobjectsControl = new[] { arUI };
        Assert.False(vr.VRRoot.activeSelf);

        // An empty path and a missing file each report status -1 and load nothing.
        vr.LoadVRPrefab("");
        vr.LoadVRPrefab(DataPath + "/none.assetbundle");
        Assert.Equal(new[] { -1, -1 }, Statuses("UnityAction_VR_LoadAsset"));
        string path = DataPath + "/room.assetbundle";
        File.WriteAllText(path, "bundle");
        vr.LoadVRPrefab(path);
        EngineLoop.Step();
        // Once the file exists, loading reports status 1 and then status 2 by the next step, and
        // places one instance under VRRoot.
        Assert.Equal(new[] { -1, -1, 1, 2 }, Statuses("UnityAction_VR_LoadAsset"));
        GameObject room = Assert.Single(vr.VRRoot.GetChildrens());
        Assert.StartsWith("room", room.name);
        // The loaded room gets scale 100, no rotation, layer 8, and a MouseMoveControl that uses
        // the VR camera with scale limits 200 and 26.
        Assert.True(room.transform.localScale == new Vector3(100, 100, 100));
        Assert.Equal(Quaternion.identity, room.transform.localRotation);
        Assert.Equal(8, room.layer);
        var move = room.GetComponent<MouseMoveControl>();
        Assert.Same(vr.VRCamera, move.Camera);
        Assert.Equal(200f, move.MaxScale);
        Assert.Equal(26f, move.MinScale);
        Assert.True(vr.VRCamera.transform.localPosition == new Vector3(0, 0, -500));

        // Starting VR shows the room and the VR camera and hides the listed objects. Stopping
        // reverses this and removes the loaded room.
        vr.StartVR();
        Assert.True(room.activeInHierarchy);
        Assert.True(vr.VRCamera.gameObject.activeSelf);
        Assert.False(arUI.activeSelf);
        vr.SetCameraBackgorundColor(1, 0, 0, 1);
        Assert.Equal(new Color(1, 0, 0, 1), vr.VRCamera.backgroundColor);

        vr.StopVR();
        EngineLoop.Step();
        Assert.Empty(vr.VRRoot.GetChildrens());
        Assert.False(vr.VRRoot.activeSelf);
        Assert.False(vr.VRCamera.gameObject.activeSelf);
        Assert.True(arUI.activeSelf);
    }

    [Fact]
    public void Inventory_EquipsListedAndRandomItemsAndASlotSwapsItsItem()
    {
        var db = new GameObject("Database").AddComponent<InvDatabase>();
        // The sword can only get a level from 3 to 5. The shield has no level range set.
        db.items.Add(new InvBaseItem { id = 1, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 3, maxItemLevel = 5 });
        db.items.Add(new InvBaseItem { id = 2, name = "Shield", slot = InvBaseItem.Slot.Shield });
        var player = new GameObject("Player");
        player.AddComponent<EquipItems>().itemIDs = new[] { 1, 99 };
        // One step lets EquipItems equip what it can resolve, log the unknown ID 99 and remove
        // itself from the player.
        EngineLoop.Step();
        var equipment = player.GetComponent<InvEquipment>();
        InvGameItem sword = equipment.GetItem(InvBaseItem.Slot.Weapon);
        Assert.Equal("Sword", sword.baseItem.name);
        Assert.InRange(sword.itemLevel, 3, 5);
        Assert.InRange((int)sword.quality, 0, 11);
        Assert.Contains("Can't resolve the item ID of 99", Logs);
        Assert.Null(player.GetComponent<EquipItems>());

        var other = new GameObject("Other").AddComponent<InvEquipment>();
        var random = new GameObject("RandomButton");
        random.AddComponent<EquipRandomItem>().equipment = other;
        random.SendMessage("OnClick");
        // The random button equips exactly one item, in either the weapon or the shield slot.
        Assert.Single(new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield }, s => other.GetItem(s) != null);

        var slot = new GameObject("WeaponSlot").AddComponent<UIEquipmentSlot>();
        slot.equipment = equipment;
        slot.slot = InvBaseItem.Slot.Weapon;
        // The first click takes the sword out of the weapon slot. The second puts the same item
        // instance back.
        slot.SendMessage("OnClick");
        Assert.Null(equipment.GetItem(InvBaseItem.Slot.Weapon));
        slot.SendMessage("OnClick");
        Assert.Same(sword, equipment.GetItem(InvBaseItem.Slot.Weapon));
    }
}
