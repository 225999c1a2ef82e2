// Stand-in for Unity's scene objects (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name;
		public string name { get => this is Component c ? c.go.name : _name; set { if (this is Component c) c.go.name = value; else _name = value; } }
		public static bool operator ==(Object a, Object b) => (a is null || a.destroyed) ? (b is null || b.destroyed) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;
		public static void Destroy(Object obj) { if (!(obj is null)) Engine.pending.Add(obj); }
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).go;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = src.transform.position;
			// Copies every instance field declared between the component's own type and Component,
			// private and non-serialized ones included, remapping references into the copied tree;
			// Unity copies only the fields it serializes.
			foreach (var kv in map)
				if (kv.Key is Component c && !(c is Transform))
					for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							f.SetValue(kv.Value, Remap(f.GetValue(c), map));
			return (Object)map[original];
		}
		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name) { active = src.active, tag = src.tag };
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.comps)
				if (!(c is Transform)) { var n = (Component)Activator.CreateInstance(c.GetType()); g.Attach(n); map[c] = n; }
			foreach (Transform k in src.transform.kids) CloneTree(k.go, map).transform.SetParent(g.transform, false);
			return g;
		}
		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out object c)) return c;
			if (v is Array a)
			{
				var n = (Array)a.Clone();
				if (a.Rank == 1) for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) n.Add(Remap(e, map));
				return n;
			}
			return v;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject => this;
		public GameObject(string name) { this.name = name; transform = new Transform(); Attach(transform); Engine.objects.Add(this); }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.par is null || transform.par.go.activeInHierarchy);
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Engine.Activated(this, !was);
		}
		internal void Attach(Component c) { c.go = this; comps.Add(c); }
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) is null) AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(type);
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (f.GetValue(c) == null && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
					f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
			Attach(c);
			return c;
		}
		public T GetComponent<T>() { foreach (Component c in comps) if (c is T t) return t; return default; }
		public Component GetComponent(Type type) { foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in comps) if (c is T t) l.Add(t); return l.ToArray(); }
		/// <summary>
		/// Returns null for a tag no object carries, unlike Unity, which throws for a tag not
		/// defined in the project.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { foreach (GameObject g in Engine.objects) if (g.tag == tag && g.activeInHierarchy) return g; return null; }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awake, started;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Inv { mb = this, method = methodName, due = Time.time + time, repeat = -1 });
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Inv { mb = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.mb == (object)this);
	}

	public class Transform : Component
	{
		internal Transform par;
		internal List<Transform> kids = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent => par;
		public Vector3 position
		{
			// The world position is only the sum of the parents' positions. Parent rotation and
			// scale are ignored here, whereas Unity applies both.
			get => par is null ? localPosition : par.position + localPosition;
			set => localPosition = par is null ? value : value - par.position;
		}
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 w = position;
			par?.kids.Remove(this);
			par = p;
			p?.kids.Add(this);
			if (worldPositionStays) position = w;
		}
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
	}
}
