// The stand-in engine's own frame loop (not Unity's API): scene objects, messages by name, coroutines, invokes, destruction and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn
{
	public static class Engine
	{
		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<Invocation> invocations = new List<Invocation>();
		private static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static bool cloning;
		internal static string pendingLevel;
		internal static bool quitRequested;

		private sealed class Invocation
		{
			public MonoBehaviour owner;
			public string methodName;
			public float time, repeatRate;
		}

		/// <summary>Every exception a message, coroutine or invoke threw (the engine logs it and goes on, as Unity does).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static bool QuitRequested { get { return quitRequested; } }

		/// <summary>A GameObject outside the scene, as a prefab asset is: never awakened or updated; Instantiate makes live copies.</summary>
		public static GameObject Prefab(string name)
		{
			var go = new GameObject(name);
			go.isAsset = true;
			return go;
		}

		/// <summary>Names the level the program starts in: index 0.</summary>
		public static void StartLevel(string name) { Application.SetLevel(name); }

		/// <summary>
		/// One call is one frame with exactly one FixedUpdate pass and no physics, collision,
		/// trigger or OnGUI messages; Unity runs FixedUpdate zero or more times a frame, by its
		/// fixed timestep.
		/// </summary>
		public static void Step()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			foreach (MonoBehaviour mb in Live()) if (!mb.started) { mb.started = true; Message(mb, "Start"); }
			foreach (MonoBehaviour mb in Live()) if (Alive(mb)) Message(mb, "FixedUpdate");
			Resume(typeof(WaitForFixedUpdate));
			foreach (MonoBehaviour mb in Live())
			{
				if (!Alive(mb)) continue;
				if (!mb.started) { mb.started = true; Message(mb, "Start"); }
				if (Alive(mb)) Message(mb, "Update");
			}
			RunInvokes();
			Resume(null);
			foreach (MonoBehaviour mb in Live()) if (Alive(mb) && mb.started) Message(mb, "LateUpdate");
			Resume(typeof(WaitForEndOfFrame));
			foreach (var d in doomed.ToList())
				if (d.Value <= Time.time) { doomed.Remove(d); DestroyNow(d.Key); }
			if (pendingLevel != null) LoadLevelNow();
			if (quitRequested) foreach (MonoBehaviour mb in Live()) Message(mb, "OnApplicationQuit");
		}

		public static int Run(int maxFrames)
		{
			int frames = 0;
			while (frames < maxFrames && !quitRequested) { Step(); frames++; }
			return frames;
		}

		public static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); coroutines.Clear(); invocations.Clear(); doomed.Clear(); Exceptions.Clear();
			pendingLevel = null; quitRequested = false;
			Time.Reset(); Input.Reset(); PlayerPrefs.Reset(); Application.Reset(); Screen.Reset();
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static List<GameObject> Objects() { return objects.Where(o => !o.destroyed && !o.IsAsset).ToList(); }
		internal static IEnumerable<GameObject> Hierarchy(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform)
				foreach (GameObject go in Hierarchy(child.gameObject)) yield return go;
		}
		private static List<MonoBehaviour> Live()
		{
			return Objects().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(Alive).ToList();
		}
		private static bool Alive(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy; }

		internal static void Awaken(Component c)
		{
			if (cloning || c.awoken) return;
			c.awoken = true;
			if (!(c is MonoBehaviour mb)) return;
			Message(mb, "Awake");
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Message(mb, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			foreach (GameObject g in Hierarchy(go).ToList())
			{
				if (g.activeInHierarchy != nowActive) continue;
				foreach (Component c in g.components.ToList())
				{
					if (nowActive && !c.awoken) Awaken(c);
					else if (c is MonoBehaviour mb && mb.awoken && mb.enabled)
					{
						Message(mb, nowActive ? "OnEnable" : "OnDisable");
						if (!nowActive) StopCoroutines(co => co.owner == mb);
					}
				}
			}
		}

		/// <summary>Calls an engine message on one behaviour; a message that returns IEnumerator runs as a coroutine.</summary>
		internal static bool Message(MonoBehaviour mb, string name, object arg = null)
		{
			bool found;
			object result = Call(mb, name, arg, out found);
			// Any message that returns IEnumerator starts a coroutine here, Update included; Unity
			// allows this for Start and some event messages but reports an error for Update and
			// the other per-frame messages.
			if (result is IEnumerator routine) StartCoroutine(mb, routine, name);
			return found;
		}

		internal static object Call(MonoBehaviour mb, string name, object arg, out bool found)
		{
			MethodInfo method = Find(mb.GetType(), name);
			found = method != null;
			if (method == null) return null;
			try
			{
				int n = method.GetParameters().Length;
				return method.Invoke(mb, n == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Exceptions.Add(e.InnerException);
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		private static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition);
			return methods[key] = found;
		}

		internal static bool Deliver(GameObject go, string name, object arg)
		{
			bool received = false;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				if (!mb.destroyed) received |= Message(mb, name, arg);
			return received;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		private static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Exceptions.Add(e); Debug.LogException(e); more = false; }
			if (!more) { co.done = true; coroutines.Remove(co); return; }
			object current = co.routine.Current;
			co.yieldFrame = Time.frameCount;
			co.waitingOn = current is IEnumerator nested ? StartCoroutine(co.owner, nested, null) : current;
			if (current is WaitForSeconds wait) co.resumeTime = Time.time + wait.seconds;
		}

		private static void Resume(Type phase)
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || !coroutines.Contains(co)) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { StopCoroutines(c => c == co); continue; }
				object wait = co.waitingOn;
				bool ready;
				if (phase != null) ready = wait != null && wait.GetType() == phase;
				else if (wait is WaitForSeconds) ready = Time.time >= co.resumeTime && Time.frameCount > co.yieldFrame;
				else if (wait is Coroutine inner) ready = inner.done;
				else ready = !(wait is WaitForEndOfFrame || wait is WaitForFixedUpdate) && Time.frameCount > co.yieldFrame;
				if (ready) Advance(co);
			}
		}

		internal static void StopCoroutines(Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in coroutines.Where(which).ToList()) { co.done = true; coroutines.Remove(co); }
		}

		internal static void Invoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
		{
			invocations.Add(new Invocation { owner = owner, methodName = methodName, time = Time.time + time, repeatRate = repeatRate });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string methodName)
		{
			invocations.RemoveAll(i => i.owner == owner && (methodName == null || i.methodName == methodName));
		}
		private static void RunInvokes()
		{
			invocations.RemoveAll(i => i.owner.destroyed);
			foreach (Invocation i in invocations.Where(i => i.time <= Time.time).ToList())
			{
				if (!i.owner.gameObject.activeInHierarchy) continue;
				if (i.repeatRate > 0f) i.time += i.repeatRate; else invocations.Remove(i);
				Message(i.owner, i.methodName);
			}
		}

		internal static void ScheduleDestroy(Object obj, float time) { doomed.Add(new KeyValuePair<Object, float>(obj, time)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> all = Hierarchy(go).ToList();
				if (go.activeInHierarchy)
					foreach (MonoBehaviour mb in all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
						if (mb.awoken && mb.enabled) Message(mb, "OnDisable");
				foreach (MonoBehaviour mb in all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
					if (mb.awoken) Message(mb, "OnDestroy");
				go.transform.SetParent(null, false);
				foreach (GameObject g in all)
				{
					foreach (Component c in g.components) Forget(c);
					g.destroyed = true;
					objects.Remove(g);
				}
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb && mb.awoken)
				{
					if (mb.enabled && mb.gameObject.activeInHierarchy) Message(mb, "OnDisable");
					Message(mb, "OnDestroy");
				}
				// A Transform is removed here like any other component; Unity refuses to destroy a
				// Transform and logs an error instead.
				Forget(c);
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		private static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb) { StopCoroutines(co => co.owner == mb); CancelInvoke(mb, null); }
		}

		private static void LoadLevelNow()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in Objects())
				if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			Application.SetLevel(level);
			Time.LevelLoaded();
			foreach (MonoBehaviour mb in Live()) Message(mb, "OnLevelWasLoaded", Application.loadedLevel);
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject clone;
			cloning = true;
			try
			{
				clone = CloneTree(source, map);
				foreach (var pair in map.ToList())
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
			}
			finally { cloning = false; }
			clone.name = source.name + "(Clone)";
			if (parent != null) clone.transform.SetParent(parent, false);
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			foreach (GameObject g in Hierarchy(clone).ToList())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToList()) Awaken(c);
			return map[original];
		}

		private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			if (!source.activeSelf) go.SetActive(false);
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed) map[c] = go.AddComponent(c.GetType());
			foreach (Transform child in source.transform)
				CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		/// <summary>As Unity's serializer leaves a new script: serialized strings, arrays, lists and serializable classes are empty, never null.</summary>
		internal static void FillSerialized(object target, int depth)
		{
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f) || f.GetValue(target) != null) continue;
					Type type = f.FieldType;
					if (type == typeof(string)) f.SetValue(target, "");
					else if (type.IsArray) f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
					else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(type));
					else if (depth < 7 && type.IsClass && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
						&& type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
					{
						object value = Activator.CreateInstance(type);
						FillSerialized(value, depth + 1);
						f.SetValue(target, value);
					}
				}
		}

		private static bool IsSerialized(FieldInfo f)
		{
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly;
		}

		private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value;
					if ((IsSerialized(f) || t == typeof(Behaviour)) && TryCopy(f.GetValue(from), f.FieldType, map, depth, out value)) f.SetValue(to, value);
				}
		}

		private static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, int depth, out object copy)
		{
			copy = value;
			// A null string, array, list or serializable class is copied as null; Unity's
			// serializer would give the clone an empty string, an empty array or list, or a new
			// instance.
			if (value == null || value is string || type.IsValueType) return true;
			if (value is Object o) { Object mapped; if (map.TryGetValue(o, out mapped)) copy = mapped; return true; }
			if (depth > 7) return false;
			if (value is Array array)
			{
				Type element = type.GetElementType() ?? typeof(object);
				Array newArray = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object item;
					if (TryCopy(array.GetValue(i), element, map, depth + 1, out item)) newArray.SetValue(item, i);
				}
				copy = newArray;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				Type element = type.GetGenericArguments()[0];
				foreach (object entry in (IList)value)
				{
					object item;
					list.Add(TryCopy(entry, element, map, depth + 1, out item) ? item : null);
				}
				copy = list;
				return true;
			}
			if (!value.GetType().IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(type)) return false;
			// The copy takes the value's runtime type, so a subclass instance stays a subclass;
			// Unity's serializer builds the field's declared type and drops the fields that type
			// lacks.
			Type kind = value.GetType();
			copy = kind.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(kind, true) : RuntimeHelpers.GetUninitializedObject(kind);
			CopyFields(value, copy, map, depth + 1);
			return true;
		}
	}
}
