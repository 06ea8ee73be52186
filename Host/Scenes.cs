// The scenes the game loads, one builder each: the objects, names and tags the scripts look up,
// the game's components, and the inspector values they need (placeholder art and sounds).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		public static void RegisterAll()
		{
			Engine.RegisterScene("1GameIntro", BuildIntro);
			Engine.RegisterScene("2MenuNGui", BuildMenu);
			Engine.RegisterScene("4LoadingToGame", BuildLoading);
			Engine.RegisterScene("0EsciConAd", BuildExit);
			Engine.RegisterScene("5Game_WORLD1", BuildGame);
			Engine.RegisterScene("7GameWin", BuildWin);
		}

		// ---- helpers ----

		/// <summary>A new object under a parent, with a tag and components.</summary>
		public static GameObject Obj(string name, GameObject parent = null, string tag = null, params Type[] components)
		{
			var go = new GameObject(name, components);
			if (parent != null) go.transform.parent = parent.transform;
			if (tag != null) go.tag = tag;
			return go;
		}

		/// <summary>Adds a component and fills its null public engine/NGUI fields with new children.</summary>
		public static T Add<T>(GameObject go) where T : Component
		{
			return Fill(go.AddComponent<T>());
		}

		/// <summary>
		/// Fills each null public Component or GameObject field (of the engine's and libraries' types)
		/// with a new child object of that type, named after the field.
		/// </summary>
		public static T Fill<T>(T component) where T : Component
		{
			foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type t = f.FieldType;
				bool isObject = t == typeof(GameObject);
				bool isLibraryComponent = typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(Component).Assembly && !t.IsAbstract;
				if (!(isObject || isLibraryComponent) || f.GetValue(component) as UnityEngine.Object) continue;
				GameObject child = Obj(f.Name, component.gameObject);
				child.transform.localPosition = Vector3.zero;
				f.SetValue(component, isObject ? child : t == typeof(Transform) ? child.transform : (object)child.AddComponent(t));
			}
			return component;
		}

		/// <summary>An NGUI button: a collider and a UIButtonMessage that sends `function` to `target`.</summary>
		public static GameObject Button(GameObject go, GameObject target, string function)
		{
			if (go.GetComponent<Collider>() == null) go.AddComponent<BoxCollider>();
			var message = go.GetComponent<UIButtonMessage>() ?? go.AddComponent<UIButtonMessage>();
			message.target = target;
			message.functionName = function;
			return go;
		}

		/// <summary>A particle emitter object, optionally with its emitter on a named child.</summary>
		static GameObject Emitter(GameObject parent, string name, string child = null)
		{
			GameObject go = Obj(name, parent, null, typeof(ParticleEmitter));
			if (child != null) Obj(child, go, null, typeof(ParticleEmitter));
			return go;
		}

		// ---- 1GameIntro ----

		static void BuildIntro()
		{
			GameObject root = Obj("UIRoot", null, null, typeof(UIRoot));
			Obj("Camera", root, "MainCamera", typeof(Camera));
			GameObject intro = Obj("GameIntro", root);
			var gi = intro.AddComponent<GameIntro>();
			gi.luceEfx = Emitter(intro, "luceEfx", "SparkleParticles");
			gi.fiamma0 = Emitter(intro, "fiamma0");
			gi.wwwGameSaver = Obj("wwwGameSaver", intro);
			gi.wwwGameSaver.SetActive(false);
			gi.markets = GameIntro.MarketType.GooglePlay;
			Fill(gi);
			gi.pressToPlay.alpha = 0;
			gi.bg.alpha = gi.torre.alpha = gi.logoLw.alpha = gi.titolo.alpha = 0;
			Button(gi.pressToPlay.gameObject, intro, "onPressBtn_menu");
		}
	}
}
