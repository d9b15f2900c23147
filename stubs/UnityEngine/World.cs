// Stand-in for the Unity engine's player loop: one world of objects, run frame by frame by the host
// (EngineHost) with Awake/OnEnable/Start/FixedUpdate/Update/OnGUI, coroutines, Invoke, messages by
// name, deferred Destroy and scene loading. An exception is logged and ends only that step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		internal class Pending { public MonoBehaviour owner; public string method; public float due; }

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Action> posted = new List<Action>();
		internal static bool buildingPrefab;
		internal static string pendingLevel;
		internal static AsyncOperation pendingOperation;
		static float fixedAccumulator;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static void Clear()
		{
			roots.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); posted.Clear();
			pendingLevel = null; pendingOperation = null; fixedAccumulator = 0;
		}

		internal static IEnumerable<GameObject> All()
		{
			var result = new List<GameObject>();
			foreach (GameObject root in roots.ToArray()) Collect(root.transform, result);
			return result;
		}
		static void Collect(Transform t, List<GameObject> into)
		{
			if (t.go.destroyed) return;
			into.Add(t.go);
			foreach (Transform c in t.children.ToArray()) Collect(c, into);
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
				.Where(b => b.isEnabled && !b.destroyed).ToList();
		}

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			methods[(type, name)] = m;
			return m;
		}

		internal static void Call(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null) return;
			try
			{
				object result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (result is IEnumerator e) StartCoroutine(b, e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
		}

		internal static void Awaken(Component c)
		{
			if (!(c is MonoBehaviour b) || b.awoken || !c.go.activeInHierarchy) return;
			b.awoken = true;
			Call(b, "Awake", null);
			if (b.isEnabled && !b.destroyed) { b.enableCalled = true; Call(b, "OnEnable", null); }
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (Transform t in go.transform.children.ToArray())
				if (t.go.active) ActiveChanged(t.go, nowActive);
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (!b.awoken) { if (nowActive) Awaken(b); continue; }
				if (b.isEnabled) Call(b, nowActive ? "OnEnable" : "OnDisable", null);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static bool Ready(object waiting)
		{
			if (waiting is WWW w) return w.isDone;
			if (waiting is AsyncOperation op) return op.isDone;
			if (waiting is Coroutine c) return c.done;
			return true;
		}

		static void Step(Coroutine co)
		{
			try
			{
				while (co.stack.Count > 0)
				{
					IEnumerator top = co.stack.Peek();
					if (!top.MoveNext()) { co.stack.Pop(); continue; }
					if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
					co.waiting = top.Current;
					return;
				}
			}
			catch (Exception ex) { Debug.LogException(ex); }
			co.done = true;
			coroutines.Remove(co);
		}

		internal static void Destroy(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed || o.pendingDestroy) return;
			o.pendingDestroy = true;
			destroyQueue.Add(o);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.go);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				roots.Remove(go);
				go.destroyed = true;
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour b && b.awoken)
				{
					if (b.isEnabled && c.go.activeInHierarchy) Call(b, "OnDisable", null);
					Call(b, "OnDestroy", null);
				}
				c.destroyed = true;
				c.go.components.Remove(c);
				coroutines.RemoveAll(co => co.owner == c);
				invokes.RemoveAll(i => i.owner == c);
			}
			else o.destroyed = true;
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// An object that is neither a GameObject nor a Component is copied with
			// MemberwiseClone, so its reference fields stay shared with the original, while
			// Unity's Instantiate gives such an object its own copy of its serialized data.
			if (source == null) return (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
			var map = new Dictionary<Object, Object>();
			bool was = buildingPrefab;
			buildingPrefab = true;
			GameObject copy;
			try { copy = Clone(source, map); }
			finally { buildingPrefab = was; }
			foreach (var pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			copy.name = source.name + "(Clone)";
			if (position.HasValue) copy.transform.localPosition = position.Value;
			if (rotation.HasValue) copy.transform.localEulerAngles = rotation.Value.eulerAngles;
			SetLive(copy);
			roots.Add(copy);
			foreach (GameObject g in Tree(copy)) foreach (Component c in g.components.ToArray()) Awaken(c);
			return original is Component oc ? (Object)map[oc] : copy;
		}

		static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (Transform c in g.transform.children.ToArray()) foreach (GameObject d in Tree(c.go)) yield return d;
		}

		static void SetLive(GameObject g) { foreach (GameObject d in Tree(g)) d.prefab = false; }

		static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			Transform st = source.transform, ct = copy.transform;
			ct.localPosition = st.localPosition; ct.localScale = st.localScale; ct.localEulerAngles = st.localEulerAngles;
			map[source] = copy; map[st] = ct;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in st.children)
			{
				GameObject cc = Clone(child.go, map);
				cc.transform.parentT = ct;
				ct.children.Add(cc.transform);
			}
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(World).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					object v = f.GetValue(from);
					if (v is Object o && map.TryGetValue(o, out Object mapped)) v = mapped;
					else if (v is Object[] arr && arr.Length > 0)
					{
						Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
						for (int i = 0; i < arr.Length; i++)
							copy.SetValue(arr[i] != null && map.TryGetValue(arr[i], out Object m) ? m : arr[i], i);
						v = copy;
					}
					else if (v is Material mat) v = new Material { mainTexture = mat.mainTexture };
					// Only Object references inside the copied tree, Object arrays and Materials
					// get new values, and every other field is assigned as it is, so a List or a
					// plain array is shared by original and clone, while Unity's Instantiate gives
					// the clone its own copy of serialized lists and arrays.
					f.SetValue(to, v);
				}
			}
			if (to is Behaviour b) b.isEnabled = ((Behaviour)from).isEnabled;
		}

		internal static void Frame(float dt)
		{
			foreach (Action a in posted.ToArray()) { posted.Remove(a); try { a(); } catch (Exception ex) { Debug.LogException(ex); } }
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;

			List<MonoBehaviour> live = Live().ToList();
			foreach (MonoBehaviour b in live)
				if (!b.started && !b.destroyed) { b.started = true; Call(b, "Start", null); }

			float frameDelta = Time.deltaTime;
			fixedAccumulator += frameDelta;
			while (fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (MonoBehaviour b in Live()) if (b.started) Call(b, "FixedUpdate", null);
				Rigidbody.Step(All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList(), Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;

			foreach (MonoBehaviour b in live) if (!b.destroyed && b.isEnabled && b.go.activeInHierarchy) Call(b, "Update", null);

			foreach (Pending p in invokes.Where(i => i.due <= Time.time).ToList())
			{
				invokes.Remove(p);
				if (!p.owner.destroyed) Call(p.owner, p.method, null);
			}
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { coroutines.Remove(co); continue; }
				if (Ready(co.waiting)) Step(co);
			}
			// OnGUI runs once per frame here, after Update, Invoke and coroutines, while Unity
			// calls it at least twice per frame, for the layout and repaint events, and again for
			// each input event.
			foreach (MonoBehaviour b in Live()) if (b.started) Call(b, "OnGUI", null);

			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
			if (pendingLevel != null) LoadNow();
			Input.EndFrame();
		}

		static void LoadNow()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject root in roots.ToArray()) if (!root.dontDestroy) DestroyNow(root);
			Application.loadedLevelName = level;
			EngineHost.SceneLoaded?.Invoke(level);
			if (pendingOperation != null) { pendingOperation.isDone = true; pendingOperation = null; }
		}
	}
}
