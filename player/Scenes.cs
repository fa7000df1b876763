// The scenes, built as their scene files would build them. Every scene has a camera tagged
// MainCamera, looking down from 30 units up, and a ground collider whose top is at y = 0. The tank
// scenes add the "TankKitManager" object; the controllers get the references that their inspector
// would give them.
using System;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Engine.scenes["Menu"] = () => { Basic(); Controller<TKD_MenuCtl>(); };
        Engine.scenes["SimpleDemo"] = () => Tank<TKD_SimpleDemoCtl>();
        Engine.scenes["Tutorial_1"] = () => Tank<TKD_Tutorial_1>();
        Engine.scenes["Tutorial_2"] = () => Tank<TKD_Tutorial_2>();
        Engine.scenes["Tutorial_3"] = () => { Tank<TKD_Tutorial_3>(); Cube(); };
        Engine.scenes["AutoDDemo"] = () => { Tank<TKD_AutoDCtl>().itemPrefab = Arena(); Cube(); };
        Engine.scenes["BypassGuideDemo"] = () => { Tank<TKD_BypassGuideDemoCtl>().itemPrefab = Arena(); Cube(); };
        Engine.scenes["WaypointGuideDemo"] = () => { Tank<TKD_WaypointGuideDemoCtl>().itemPrefab = Arena(); Cube(); };
        Engine.scenes["NavMeshDemo"] = () => { Tank<TKD_NavMeshDemo>().itemPrefab = Arena(); Cube(); };
        Engine.scenes["ManualDDemo"] = () =>
        {
            TKD_ManualDCtl ctl = Tank<TKD_ManualDCtl>();
            ctl.itemPrefab = Arena();
            ctl.control = Controller<Control>();
            ctl.aim = new Texture2D(100, 100) { name = "aim" };
            TextMeshes(ctl);
        };
        Engine.scenes["Setting"] = () =>
        {
            TKD_SettingCtl ctl = Tank<TKD_SettingCtl>();
            ctl.screen3 = Controller<Screen3>();
            TextMeshes(ctl);
        };
    }

    private static void Basic()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 30, 0);
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        BoxCollider ground = new GameObject("Ground").AddComponent<BoxCollider>();
        ground.center = new Vector3(0, -0.5f, 0);
        ground.size = new Vector3(1000, 1, 1000);
    }

    private static T Controller<T>() where T : Component
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    private static T Tank<T>() where T : Component
    {
        Basic();
        Controller<TK_Manager>().gameObject.name = "TankKitManager";
        return Controller<T>();
    }

    private static void Cube()
    {
        new GameObject("Cube").transform.position = new Vector3(0, 3, 0);
    }

    // Four "Respawn" objects facing the middle, 42 units out, and the item prefab.
    private static GameObject Arena()
    {
        foreach (Vector3 position in new[] { new Vector3(30, 0, 30), new Vector3(-30, 0, 30), new Vector3(30, 0, -30), new Vector3(-30, 0, -30) })
        {
            GameObject respawn = new GameObject("Respawn");
            respawn.tag = "Respawn";
            respawn.transform.position = position;
            respawn.transform.rotation = Quaternion.LookRotation(-position);
        }
        GameObject item = new GameObject("Item");
        item.AddComponent<TK_ItemCtl>();
        Engine.MakePrefab(item);
        return item;
    }

    // A TextMesh object, named as the field, for each TextMesh field of the controller.
    private static void TextMeshes(Component ctl)
    {
        foreach (FieldInfo field in ctl.GetType().GetFields())
            if (field.FieldType == typeof(TextMesh))
                field.SetValue(ctl, new GameObject(field.Name).AddComponent<TextMesh>());
    }
}
