// The scenes and prefabs that the game's scripts expect from the editor: the objects that carry
// game scripts, their references to each other, and the data fields a scene would hold. Everything
// else (panels, texts, images, art) is left to the engine's blank placeholders.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene("SceneLoading", BuildLoading);
            Engine.RegisterScene("MainGame", () =>
            {
                BuildMainGame();
                BuildBattle();
                BuildCastle();
                BuildKingdom();
                BuildShops();
                BuildTutorial();
            });
            RegisterPrefabs();
            RegisterBattle();
            RegisterCastle();
            RegisterKingdom();
            RegisterShops();
        }

        // Each area of the game adds its objects to the MainGame scene and registers its prefabs
        // in a file of its own.
        static partial void BuildBattle();
        static partial void BuildCastle();
        static partial void BuildKingdom();
        static partial void BuildShops();
        static partial void BuildTutorial();
        static partial void RegisterBattle();
        static partial void RegisterCastle();
        static partial void RegisterKingdom();
        static partial void RegisterShops();

        /// <summary>A new object in the scene being built, under parent, with the components given.</summary>
        static GameObject Obj(string name, Transform parent, params Type[] components)
        {
            var g = new GameObject(name, components);
            if (parent != null) g.transform.SetParent(parent, false);
            return g;
        }

        static T Add<T>(string name, Transform parent = null) where T : Component => Obj(name, parent, typeof(T)).GetComponent<T>();

        /// <summary>A prefab: it belongs to no scene until it is instantiated.</summary>
        static GameObject Prefab(string name, params Type[] components)
        {
            var g = Engine.NewPrefab(name);
            foreach (var t in components) g.AddComponent(t);
            return g;
        }

        static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            var g = Engine.NewPrefab(name);
            foreach (var t in components) g.AddComponent(t);
            g.transform.SetParent(parent.transform, false);
            return g;
        }

        /// <summary>Fills the fields a prefab's scripts leave null with placeholders, as the serializer would.</summary>
        static GameObject Done(GameObject prefab)
        {
            foreach (var c in prefab.GetComponentsInChildren<MonoBehaviour>(true)) Engine.FillFields(c, null);
            return prefab;
        }

        static Text Text(GameObject parent, string name) => Child(parent, name, typeof(Text)).GetComponent<Text>();
        static Image Image(GameObject parent, string name) => Child(parent, name, typeof(Image)).GetComponent<Image>();

        /// <summary>A popup prefab: its script, child 0 the panel that opens by scaling up.</summary>
        static GameObject Popup<T>(string name, out T script, out GameObject panel) where T : MonoBehaviour
        {
            script = Prefab(name, typeof(T), typeof(Canvas)).GetComponent<T>();
            panel = Child(script.gameObject, "Panel", typeof(Image));
            panel.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            return script.gameObject;
        }

        /// <summary>A button in a prefab whose tap calls method on target, as the editor wires it.</summary>
        static GameObject Tap(GameObject parent, string name, MonoBehaviour target, string method)
        {
            var b = Child(parent, name, typeof(Image), typeof(Button));
            Wire(b, target, method);
            return b;
        }

        static void Wire(GameObject button, MonoBehaviour target, string method, object argument = null)
        {
            var call = button.AddComponent<PersistentCall>();
            call.target = target;
            call.method = method;
            call.argument = argument;
        }

        static Image Filled(GameObject g, float fill)
        {
            var i = g.GetComponent<Image>() ?? g.AddComponent<Image>();
            i.type = UnityEngine.UI.Image.Type.Filled;
            i.fillAmount = fill;
            return i;
        }

        // ----- SceneLoading: ScenesManager, LoadingManager, NetWorkManager -----
        static void BuildLoading()
        {
            var camera = Prefab("Main Camera", typeof(Camera), typeof(ScaleCameraAuto));
            camera.tag = "MainCamera";
            var net = Add<NetWorkManager>("NetWorkManager");
            // ScenesManager's panels are still used after this scene unloads: it lives under the
            // NetWorkManager, which keeps itself with DontDestroyOnLoad.
            var scenes = Add<ScenesManager>("ScenesManager", net.transform);
            scenes.gameObject.AddComponent<Canvas>();
            scenes.PanelReytry = Obj("PanelReytry", scenes.transform);
            Obj("Text", Obj("Message", scenes.PanelReytry.transform).transform, typeof(Text));
            Obj("Retry", scenes.PanelReytry.transform, typeof(Image), typeof(Button));
            Obj("Quit", scenes.PanelReytry.transform, typeof(Image), typeof(Button));
            scenes.PanelReytry.SetActive(false);
            scenes.ObjLoading = Done(LoadingPanel());
            var loading = Add<LoadingManager>("LoadingManager");
            loading.MainCamerafb = camera;
        }

        static GameObject LoadingPanel()
        {
            var panel = Prefab("ObjLoading", typeof(Canvas));
            Child(panel, "Background", typeof(Image));
            var bar = Child(panel, "Bar");
            var fill = Child(bar, "Fill");
            Filled(fill, 0);
            Child(fill, "Percent", typeof(TextMesh));
            Child(bar, "Marker");
            Child(panel, "Tip");
            return panel;
        }
    }

    /// <summary>A button's listener saved with a prefab, as the editor keeps it: a tap calls method
    /// on target; a clone's button calls the clone's script.</summary>
    sealed class PersistentCall : MonoBehaviour
    {
        public MonoBehaviour target;
        public string method;
        public object argument;

        void Awake() => GetComponent<Button>().onClick.AddListener(() =>
        {
            if (argument == null) target.SendMessage(method); else target.SendMessage(method, argument);
        });
    }
}
