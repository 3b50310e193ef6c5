// Stand-in for UnityEngine.GameObject (Unity engine, not available here): a named holder of components in the
// transform hierarchy, with activation, tags and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true, isAsset, keepOnLoad;
		readonly Transform ownTransform;

		/// <summary>
		/// Any string is taken as a tag here, unlike Unity, which throws for a tag that is not
		/// defined.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any number is kept as the layer here, while Unity rejects a layer outside 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (var t in components)
				AddComponent(t);
		}

		// A detached object is an asset or a clone under construction: not (yet) in the scene.
		internal GameObject(string name, bool detached)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.gameObject = this;
			components.Add(ownTransform);
			if (!detached)
				EngineHost.scene.Add(this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public bool activeSelf { get { return activeFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				var p = ownTransform.parent;
				return activeFlag && (p == null || p.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value)
				return;
			activeFlag = value;
			EngineHost.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null)
					AddComponent(req.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour)
				EngineHost.Sync((MonoBehaviour)c);
			return c;
		}

		// Unity 4's AddComponent by class name.
		public Component AddComponent(string className)
		{
			var type = EngineHost.FindType(className);
			if (type == null)
			{
				Debug.LogError("AddComponent asking for invalid class name '" + className + "'");
				return null;
			}
			return AddComponent(type);
		}

		public Component GetComponent(Type type) { return Collect(type, false, true).FirstOrDefault(); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() { return Collect(typeof(T), false, true).Cast<T>().ToArray(); }

		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return Collect(type, true, includeInactive).FirstOrDefault(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect(typeof(T), true, includeInactive).Cast<T>().ToArray(); }

		public Component GetComponentInParent(Type type)
		{
			for (var t = ownTransform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent(type) != null)
					return t.gameObject.GetComponent(type);
			return null;
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		// Components of this object (and, deep, of its children); inactive objects only when asked.
		List<Component> Collect(Type type, bool deep, bool includeInactive)
		{
			var list = new List<Component>();
			if (!includeInactive && deep && !activeInHierarchy)
				return list;
			foreach (var c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					list.Add(c);
			if (deep)
				foreach (var child in ownTransform.children)
					list.AddRange(child.gameObject.Collect(type, true, includeInactive));
			return list;
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (var go in EngineHost.scene)
					if (!go.destroyed && go.transform.parent == null && go.name == parts[0] && go.activeInHierarchy)
					{
						var t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
						if (t != null && t.gameObject.activeInHierarchy)
							return t.gameObject;
					}
				return null;
			}
			return EngineHost.scene.FirstOrDefault(go => !go.destroyed && go.name == name && go.activeInHierarchy);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		// Calls the method on every MonoBehaviour of this object, enabled or not; inactive objects get nothing.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy && !isAsset)
				foreach (var c in components.ToArray())
					if (c is MonoBehaviour && !c.destroyed)
						received |= EngineHost.Message((MonoBehaviour)c, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			// The options argument is ignored, so nothing is logged when no behaviour in the
			// hierarchy receives the message, unlike Unity, which logs an error for
			// RequireReceiver.
			SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
			foreach (var child in ownTransform.children.ToArray())
				child.gameObject.BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
		}
	}
}
